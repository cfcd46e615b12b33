using UnityEngine;
using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support resizable item.
	/// </summary>
	public interface IResizableItem
	{
		/// <summary>
		/// Objects to resize.
		/// </summary>
		GameObject[] ObjectsToResize
		{
			// Getter only; the array cannot be replaced through this interface.
			get;
		}
	}
}
