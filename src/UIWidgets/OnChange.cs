namespace UIWidgets
{
	/// <summary>
	/// OnChange.
	/// </summary>
	public delegate void OnChange();
}
