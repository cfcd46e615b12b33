using System;

namespace UIWidgets
{
	/// <summary>
	/// Type of scroll button.
	/// </summary>
	public enum ScrollButtonType
	{
		/// <summary>
		/// Scroll to top.
		/// </summary>
		Top,
		
		/// <summary>
		/// Scroll to bottom.
		/// </summary>
		Bottom,
		
		/// <summary>
		/// Scroll to left.
		/// </summary>
		Left,
		
		/// <summary>
		/// Scroll to right.
		/// </summary>
		Right,
	}
}
