namespace UIWidgets
{
	/// <summary>
	/// Accordion direction.
	/// </summary>
	public enum AccordionDirection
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
