namespace EasyLayout
{
	using System;
	
	/// <summary>
	/// Layout type.
	/// </summary>
    [Flags]
    public enum LayoutTypes
    {
		/// <summary>
		/// Compact is zero, so a flag test for it always succeeds.
		/// </summary>
		Compact,
        Grid
    }

	/// <summary>
	/// Grid constraints.
	/// </summary>
    public enum GridConstraints
    {
		Flexible,
        FixedColumnCount,
		FixedRowCount
    }

	/// <summary>
	/// Compact constraints.
	/// </summary>
	public enum CompactConstraints
	{
		Flexible,
		MaxColumnCount,
		MaxRowCount
	}
	
	/// <summary>
	/// Deine if columns/rows should resize to shrink to permit to pass through 
	/// if there is no suffisicent space
	/// </summary>
	[Flags]
	public enum ChildrenSize
	{
		DoNothing = 0,
		SetPreferred = 1,
		SetMaxFromPreferred = 2,
		/// <summary>
		/// FitContainer is 3, the same bits as SetPreferred combined with SetMaxFromPreferred.
		/// </summary>
		FitContainer = 3,
		ShrinkOnOverflow = 4
	}
}
