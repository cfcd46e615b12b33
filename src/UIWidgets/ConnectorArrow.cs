namespace UIWidgets
{
	/// <summary>
	/// Connector arrow.
	/// </summary>
	public enum ConnectorArrow
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
	}
}
