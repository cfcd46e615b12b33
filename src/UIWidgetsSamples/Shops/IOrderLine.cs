namespace UIWidgetsSamples.Shops
{
	/// <summary>
	/// Interface that is required by items used in ListViewIcon for TraderBasket .
	/// </summary>
	public interface IOrderLine
	{
		/// <summary>
		/// Gets or sets the item.
		/// </summary>
		/// <value>The item.</value>
		Item Item
		{
			// Item and Count are both writable, so a line can change item or quantity.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the count.
		/// </summary>
		/// <value>The count.</value>
		int Count
		{
			get;
			set;
		}
	}
}
