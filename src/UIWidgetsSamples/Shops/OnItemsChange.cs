namespace UIWidgetsSamples.Shops
{
	/// <summary>
	/// Items change.
	/// </summary>
	public delegate void OnItemsChange();
}
