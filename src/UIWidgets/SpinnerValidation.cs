namespace UIWidgets 
{
	/// <summary>
	/// Input validation type.
	/// </summary>
	public enum SpinnerValidation
	{
		/// <summary>
		/// On input. Validating user input.
		/// </summary>
		OnKeyDown,
		
		/// <summary>
		/// On end input. Validating user input and changing using buttons.
		/// </summary>
		OnEndInput,
	}
}
