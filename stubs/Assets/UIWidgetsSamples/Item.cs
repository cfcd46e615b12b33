// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples.Shops): Item, the shop item an order line (src/UIWidgetsSamples/Shops/IOrderLine)
// refers to. src/ only names the type; it holds a plain name and count.
using System;

namespace UIWidgetsSamples.Shops
{
	[Serializable]
	public class Item
	{
		public string Name;
		/// <summary>How many are available.</summary>
		public int Count;
	}
}
