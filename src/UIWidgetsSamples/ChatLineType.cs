using UIWidgets;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Chat line type.
	/// </summary>
	public enum ChatLineType
	{
		/// <summary>
		/// Incoming.
		/// </summary>
		Incoming = 0,
		
		/// <summary>
		/// Outgoing.
		/// </summary>
		Outgoing = 1,
	}
}
