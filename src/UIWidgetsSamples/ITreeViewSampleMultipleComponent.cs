using UIWidgets;
using UnityEngine;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Interface used used by all components.
	/// </summary>
	public interface ITreeViewSampleMultipleComponent
	{
		/// <summary>
		/// Fill component with the specified data.
		/// </summary>
		void SetData(ITreeViewSampleItem item);
		
		/// <summary>
		/// Create instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		ITreeViewSampleMultipleComponent IInstance(Transform parent);

		/// <summary>
		/// Free instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		void Free(Transform parent);
	}
}
