// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples.Shops): Item, the shop item an order line (src/UIWidgetsSamples/Shops/IOrderLine)
// refers to. src/ only names the type.
namespace UIWidgetsSamples.Shops
{
	public class Item
	{
	}
}
