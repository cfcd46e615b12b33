namespace UIWidgets
{
	/// <summary>
	/// Notify sequence type.
	/// </summary>
	public enum NotifySequence
	{
		/// <summary>
		/// No notifications.
		/// </summary>
		None,
		
		/// <summary>
		/// Display new notifications before older notifications.
		/// </summary>
		First,
		
		/// <summary>
		/// Display new notifications after older notifications.
		/// </summary>
		Last,
	}
}
