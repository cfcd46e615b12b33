using UnityEngine;
using UnityEngine.Events;
using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Wrap methods, properties and events in native InputField to support both legacy and new InputField.
	/// </summary>
	public interface IInputFieldProxy
	{
		/// <summary>
		/// Text value of the InputField.
		/// </summary>
		string text
		{
			get;
			set;
		}
		
		/// <summary>
		/// Determines whether this proxy is null.
		/// </summary>
		/// <returns><c>true</c> if this is null; otherwise, <c>false</c>.</returns>
		bool IsNull();
		
		/// <summary>
		/// The game object.
		/// </summary>
		[CanBeNull]
		GameObject gameObject
		{
			// May be null, as CanBeNull marks; check IsNull before using it.
			get;
		}
		
		/// <summary>
		/// Determines whether this proxy is multi line InputField and supports newline.
		/// </summary>
		/// <returns><c>true</c> if this proxy is multi line InputField and supports newline; otherwise, <c>false</c>.</returns>
		bool IsMultiLineNewline();
		
		/// <summary>
		/// Activates the InputField.
		/// </summary>
		void ActivateInputField();
		
		/// <summary>
		/// Gets the on value change event.
		/// </summary>
		/// <value>The on value change.</value>
		[System.Obsolete("Use onValueChanged()")]
		UnityEvent<string> onValueChange
		{
			get;
		}
		
		/// <summary>
		/// Gets the on value changed event.
		/// </summary>
		/// <value>The on value changed.</value>
		UnityEvent<string> onValueChanged
		{
			get;
		}
		
		/// <summary>
		/// Gets the on end edit event.
		/// </summary>
		/// <value>The on end edit.</value>
		UnityEvent<string> onEndEdit
		{
			get;
		}
		
		/// <summary>
		/// Caret position.
		/// </summary>
		int caretPosition
		{
			// An index into text, so it stays between zero and the text length.
			get;
			set;
		}
		
		/// <summary>
		/// Interactable.
		/// </summary>
		bool interactable
		{
			get;
			set;
		}
	}
}
