// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the window
// UIWindow. Written from its caller in src/ (UIWindowManager's escape key), not from the package.
//
// A window is open while its GameObject is active in the hierarchy; Show and Hide switch the
// GameObject on and off. One window at a time has the focus: the last one shown or focused, until
// it is disabled. GetWindows finds every window of the live scene, open or hidden.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIWindow : UIBehaviour
	{
		public enum EscapeKeyAction { None, Hide, HideIfFocused, Toggle }

		public EscapeKeyAction escapeKeyAction = EscapeKeyAction.Hide;

		static UIWindow s_FocusedWindow;

		public bool IsOpen => gameObject.activeInHierarchy;

		public bool IsFocused => s_FocusedWindow == this;

		public static List<UIWindow> GetWindows() => Host.AllComponents<UIWindow>().ToList();

		public void Show()
		{
			gameObject.SetActive(true);
			Focus();
		}

		public void Hide() => gameObject.SetActive(false);

		public void Focus() => s_FocusedWindow = this;

		protected override void OnDisable()
		{
			if (IsFocused) s_FocusedWindow = null;
		}
	}
}
