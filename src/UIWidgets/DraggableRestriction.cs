namespace UIWidgets
{
	/// <summary>
	/// Restriction for dragging.
	/// </summary>
	public enum DraggableRestriction
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
		
		/// <summary>
		/// Strict restriction, would not drag if outside allowed zone on start.
		/// </summary>
		Strict,
		
		/// <summary>
		/// Restrict dragging after drag.
		/// </summary>
		AfterDrag,
	}
}
