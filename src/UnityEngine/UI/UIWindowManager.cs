/*
 * When Escape is released, hides the open windows whose escape action applies and otherwise
 * reopens closed Toggle windows.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class UIWindowManager : MonoBehaviour
	{
		protected virtual void Update()
		{
			if (Input.GetKeyUp (KeyCode.Escape)) {
				bool hideOnly = true;
				var windows = UIWindow.GetWindows ();

				foreach (UIWindow window in windows) {
					if (window.escapeKeyAction != UIWindow.EscapeKeyAction.None && window.IsOpen) {
						// && binds tighter than ||, so the focus check applies only to
						// HideIfFocused.
						if (window.escapeKeyAction == UIWindow.EscapeKeyAction.Hide || 
							window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle || 
							window.escapeKeyAction == UIWindow.EscapeKeyAction.HideIfFocused && window.IsFocused) {
							window.Hide ();
							hideOnly = false;
						}
					}
				}

				// hideOnly stays true only if nothing was hidden above, so repeated Escape presses
				// alternate a Toggle window between hidden and shown.
				if (hideOnly) {
					foreach (UIWindow window in windows) {
						if (!window.IsOpen && window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle) {
							window.Show ();
						}
					}
				}
			}
		}
	}
}
