using JetBrains.Annotations;
using UnityEngine.EventSystems;

namespace UIWidgets
{
	/// <summary>
	/// Draggable drop support.
	/// </summary>
	/// <typeparam name="T">Item type.</typeparam>
	public interface IDropSupport<T>
	{
		/// <summary>
		/// Check the data can be drop at the current position.
		/// </summary>
		/// <returns>true if data can be drop; otherwise, false.</returns>
		/// <param name="data">Dropping data.</param>
		/// <param name="eventData">Drop event data.</param>
		bool CanReceiveDrop([CanBeNull] T data, PointerEventData eventData);
		
		/// <summary>
		/// Drop data.
		/// </summary>
		/// <param name="data">Dropping data.</param>
		/// <param name="eventData">Drop event data.</param>
		void Drop([CanBeNull] T data, PointerEventData eventData);

		/// <summary>
		/// Stop dropping data.
		/// </summary>
		/// <param name="data">Dropping data.</param>
		/// <param name="eventData">Drop event data.</param>
		void DropCanceled([CanBeNull] T data, PointerEventData eventData);
	}
}
