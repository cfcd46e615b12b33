namespace UIWidgets
{
	/// <summary>
	/// Availiable graph directions.
	/// </summary>
	public enum TreeGraphDirections
	{
		/// <summary>
		/// From top to bottom.
		/// </summary>
		TopToBottom,
		
		/// <summary>
		/// From bottom to top.
		/// </summary>
		BottomToTop,
		
		/// <summary>
		/// From left to right.
		/// </summary>
		LeftToRight,
		
		/// <summary>
		/// From right to left.
		/// </summary>
		RightToLeft,
	}
}
