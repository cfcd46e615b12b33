namespace UIWidgets
{
	/// <summary>
	/// Connector type.
	/// </summary>
	public enum ConnectorType
	{
		/// <summary>
		/// Straight.
		/// </summary>
		Straight,
	}
}
