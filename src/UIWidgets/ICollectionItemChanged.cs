namespace UIWidgets
{
	/// <summary>
	/// Collection item changed.
	/// </summary>
	public interface ICollectionItemChanged
	{
		/// <summary>
		/// Occurs when an item of the collection is changed.
		/// </summary>
		event OnChange OnCollectionItemChange;
	}
}
