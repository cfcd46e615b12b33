// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the window
// UIWindow. Written from its caller in src/ (UIWindowManager's escape key), not from the package.
//
// A window is open while its GameObject is active in the hierarchy; Show and Hide switch the
// GameObject on and off (so windows the game opens with SetActive agree with it). One window at a
// time has the focus: the last one shown or pressed. GetWindows finds every window of the live
// scene, open or hidden.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIWindow : UIBehaviour, IPointerDownHandler
	{
		/// <summary>What the escape key does to this window (UIWindowManager reads it).</summary>
		public enum EscapeKeyAction { None, Hide, HideIfFocused, Toggle }

		[SerializeField] UIWindowID m_WindowId = UIWindowID.None;
		[SerializeField] EscapeKeyAction m_EscapeKeyAction = EscapeKeyAction.Hide;

		static UIWindow s_FocusedWindow;

		public UIWindowID ID { get => m_WindowId; set => m_WindowId = value; }
		public EscapeKeyAction escapeKeyAction { get => m_EscapeKeyAction; set => m_EscapeKeyAction = value; }

		/// <summary>True while the window is shown (its GameObject active in the hierarchy).</summary>
		public bool IsOpen => this != null && gameObject.activeInHierarchy;

		/// <summary>True for the window that has the focus.</summary>
		public bool IsFocused => s_FocusedWindow != null && s_FocusedWindow == this;

		/// <summary>Every window of the live scene, open or hidden.</summary>
		public static List<UIWindow> GetWindows() => Host.AllComponents<UIWindow>().ToList();

		/// <summary>The first window with this id, or null.</summary>
		public static UIWindow GetWindow(UIWindowID id) => Host.AllComponents<UIWindow>().FirstOrDefault(w => w.ID == id);

		/// <summary>Opens the window and gives it the focus.</summary>
		public virtual void Show()
		{
			if (!gameObject.activeSelf) gameObject.SetActive(true);
			Focus();
		}

		/// <summary>Closes the window; it loses the focus if it had it.</summary>
		public virtual void Hide()
		{
			if (gameObject.activeSelf) gameObject.SetActive(false);
			if (IsFocused) s_FocusedWindow = null;
		}

		/// <summary>Hides an open window, shows a closed one.</summary>
		public virtual void Toggle()
		{
			if (IsOpen) Hide(); else Show();
		}

		/// <summary>Gives this window the focus and brings it in front of its siblings.</summary>
		public virtual void Focus()
		{
			s_FocusedWindow = this;
			transform.SetAsLastSibling();
		}

		public virtual void OnPointerDown(PointerEventData eventData) => Focus();

		protected override void OnDisable()
		{
			if (IsFocused) s_FocusedWindow = null;
		}
	}
}
