namespace UIWidgets
{
	/// <summary>
	/// Page size type.
	/// </summary>
	public enum PageSizeType
	{
		/// <summary>
		/// Auto.
		/// </summary>
		Auto,
		
		/// <summary>
		/// Fixed size.
		/// </summary>
		Fixed,
	}
}
