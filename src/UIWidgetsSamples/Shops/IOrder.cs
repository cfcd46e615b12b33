using System.Collections.Generic;

namespace UIWidgetsSamples.Shops
{
	/// <summary>
	/// Interface to get access to IOrder from Trader/ListViewItemTrader
	/// </summary>
	public interface IOrder
	{
		/// <summary>
		/// Gets the order lines.
		/// </summary>
		/// <returns>The order lines.</returns>
		List<IOrderLine> GetOrderLines();

		/// <summary>
		/// Get the order lines count.
		/// </summary>
		/// <returns>The order lines count.</returns>
		int OrderLinesCount();

		/// <summary>
		/// Gets the order total.
		/// </summary>
		/// <returns>The total.</returns>
		int Total();
	}
}
