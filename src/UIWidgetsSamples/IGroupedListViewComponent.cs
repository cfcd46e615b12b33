using UIWidgets;
using UnityEngine;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Interface used used by components for items and groups in GroupedListView.
	/// </summary>
	public interface IGroupedListViewComponent
	{
		/// <summary>
		/// Set component data.
		/// </summary>
		/// <param name="item">Item.</param>
		void SetData(IGroupedListItem item);
		
		/// <summary>
		/// Create instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		IGroupedListViewComponent IInstance(Transform parent);

		/// <summary>
		/// Free instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		void Free(Transform parent);
	}
}
