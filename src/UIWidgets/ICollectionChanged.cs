namespace UIWidgets
{
	/// <summary>
	/// Collection changed.
	/// </summary>
	public interface ICollectionChanged
	{
		/// <summary>
		/// Occurs when the collection is changed.
		/// </summary>
		event OnChange OnCollectionChange;
	}
}
