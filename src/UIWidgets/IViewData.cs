namespace UIWidgets
{
	/// <summary>
	/// Implementing the IViewData<T> interface adds support for setting the DataSource on item components.
	/// </summary>
	public interface IViewData<T>
	{
		/// <summary>
		/// Fill component with the specified data.
		/// </summary>
		void SetData(T item);
	}
}
