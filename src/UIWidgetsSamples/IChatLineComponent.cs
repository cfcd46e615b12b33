using UnityEngine;
using JetBrains.Annotations;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Interface used by ChatInput .
	/// </summary>
	public interface IChatLineComponent
	{
		/// <summary>
		/// Set component data.
		/// </summary>
		/// <param name="item">Item.</param>
		void SetData(ChatLine item);
		
		/// <summary>
		/// Create instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		IChatLineComponent IInstance(Transform parent);

		/// <summary>
		/// Free instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		void Free(Transform parent);
	}
}
