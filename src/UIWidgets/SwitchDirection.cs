namespace UIWidgets
{
	/// <summary>
	/// Switch direction.
	/// </summary>
	public enum SwitchDirection
	{
		/// <summary>
		/// LeftToRight.
		/// </summary>
		LeftToRight,
		
		/// <summary>
		/// RightToLeft.
		/// </summary>
		RightToLeft,
		
		/// <summary>
		/// BottomToTop.
		/// </summary>
		BottomToTop,
		
		/// <summary>
		/// TopToBottom.
		/// </summary>
		TopToBottom,
	}
}
