namespace EasyLayout
{
	using System;
	
	/// <summary>
	/// Flags for stacking axis type.
	/// </summary>
	[Flags]
	public enum Stackings
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	///  Flags for horizontal aligning.
	/// </summary>
	[Flags]
	public enum HorizontalAligns
	{
		/// <summary>
		/// Left is zero, so HasFlag(Left) is true for every value.
		/// </summary>
		Left = 0,
		Center = 1,
		Right = 2
	}

	/// <summary>
	/// Flags for vertical aligning.
	/// </summary>
	[Flags]
	public enum InnerAligns
	{
		Top = 0,
		Middle = 1,
		Bottom = 2
	}


}
