using System;
using System.Collections.Generic;

namespace UIWidgets
{
	/// <summary>
	/// List with observable features like collection changes and flexible updates.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	public interface IObservableList<T> : IList<T>, IObservable, ICollectionChanged, ICollectionItemChanged
	{
		/// <summary>
		/// Begins an update operation.
		/// </summary>
		void BeginUpdate();
		
		/// <summary>
		/// Ends an update operation.
		/// </summary>
		void EndUpdate();
	}
}
