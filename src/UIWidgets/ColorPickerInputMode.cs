namespace UIWidgets
{
	/// <summary>
	/// Mode for input color components.
	/// </summary>
	public enum ColorPickerInputMode
	{
		/// <summary>
		/// Nothing.
		/// </summary>
		None = -1,
		
		/// <summary>
		/// RGB color model.
		/// </summary>
		RGB,
		
		/// <summary>
		/// HSV color model.
		/// </summary>
		HSV,
	}
}
