namespace UIWidgets
{
	/// <summary>
	/// Progressbar direction.
	/// </summary>
	public enum ProgressbarDirection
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

	/// <summary>
	/// Speed type.
	/// </summary>
	public enum ProgressbarSpeedType
	{
		/// <summary>
		/// Time to value changed on fill amount 1.
		/// </summary>
		TimeToValueChangedOnOne,

		/// <summary>
		/// Constant speed.
		/// </summary>
		ConstantSpeed,

		/// <summary>
		/// Constant time.
		/// </summary>
		ConstantTime,
	}

	/// <summary>
	/// Type of the text.
	/// </summary>
	public enum ProgressbarTextTypes
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
		
		/// <summary>
		/// Percents.
		/// </summary>
		Percent,
		
		/// <summary>
		/// Range.
		/// </summary>
		Range,
	}

	/// <summary>
	/// Progressbar type.
	/// </summary>
	public enum ProgressbarTypes
	{
		/// <summary>
		/// Determinate (motion starts on specified value).
		/// </summary>
		Determinate,
		
		/// <summary>
		/// Indeterminate (endless motion).
		/// </summary>
		Indeterminate,
	}
}
