namespace UIWidgets
{
	/// <summary>
	/// Object sliding direction.
	/// </summary>
	public enum ObjectSlidingDirection
	{
		/// <summary>
		/// Horizontal.
		/// </summary>
		Horizontal,
		
		/// <summary>
		/// Vertical.
		/// </summary>
		Vertical,
	}
}
