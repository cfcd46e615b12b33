namespace UIWidgetsSamples.Shops
{
	/// <summary>
	/// Money change.
	/// </summary>
	public delegate void OnMoneyChange();
}
