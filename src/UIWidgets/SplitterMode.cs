namespace UIWidgets
{
	/// <summary>
	/// Splitter mode.
	/// </summary>
	public enum SplitterMode
	{
		/// <summary>
		/// Auto.
		/// </summary>
		Auto,
		
		/// <summary>
		/// Manual.
		/// </summary>
		Manual,
	}
}
