namespace UIWidgets
{
	/// <summary>
	/// ListView direction.
	/// </summary>
	public enum ListViewDirection
	{
		/// <summary>
		/// Direction to one side horizontally.
		/// </summary>
		Horizontal,
		
		/// <summary>
		/// Direction to one side vertically.
		/// </summary>
		Vertical,
	}

	/// <summary>
	/// Type of the source for filling the ListView.
	/// </summary>
	public enum ListViewSources
	{
		/// <summary>
		/// Fill from the items list.
		/// </summary>
		List = 0,

		/// <summary>
		/// Fill from the file.
		/// </summary>
		File = 1,
	}
}
