using UIWidgets;

namespace UIWidgetsSamples.Shops
{
	/// <summary>
	/// Trader sort fields.
	/// </summary>
	public enum TraderListViewSortFields
	{
		/// <summary>
		/// ItemName.
		/// </summary>
		ItemName,
		
		/// <summary>
		/// ItemAvailable.
		/// </summary>
		ItemAvailable,
		
		/// <summary>
		/// Price.
		/// </summary>
		Price,
		
		/// <summary>
		/// Count.
		/// </summary>
		Count,
	}
}
