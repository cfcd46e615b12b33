namespace UIWidgets
{
	/// <summary>
	/// Input to parse by autocomplete.
	/// </summary>
	public enum AutocompleteInput
	{
		/// <summary>
		/// One word only.
		/// </summary>
		Word,
		
		/// <summary>
		/// All input.
		/// </summary>
		AllInput,
	}
	
	/// <summary>
	/// Autocomplete result type.
	/// </summary>
	public enum AutocompleteResult
	{
		/// <summary>
		/// Append found string to input.
		/// </summary>
		Append,
		
		/// <summary>
		/// Replace input string with found.
		/// </summary>
		Replace,
	}
	
	/// <summary>
	/// Filter type.
	/// </summary>
	public enum AutocompleteFilter
	{
		/// <summary>
		/// Starts with.
		/// </summary>
		Startswith,
		
		/// <summary>
		/// Contains.
		/// </summary>
		Contains,
	}
}
