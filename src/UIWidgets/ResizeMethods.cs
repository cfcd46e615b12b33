namespace UIWidgets
{
	/// <summary>
	/// Resize method.
	/// </summary>
	public enum ResizeMethods
	{
		/// <summary>
		/// Set size for component.
		/// </summary>
		Size,
		
		/// <summary>
		/// Set FlexibleWidth/FlexibleHeight.
		/// </summary>
		Flexible,
	}
}
