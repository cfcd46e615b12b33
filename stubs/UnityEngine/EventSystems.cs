// Part of the stand-in for Unity's engine (UnityEngine.EventSystems): UIBehaviour, the EventSystem,
// event data, the handler interfaces and ExecuteEvents. There is no graphic raycaster: no UI is ever
// under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components; the lifecycle methods are virtual so UI classes can override them.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		public bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		static EventSystem currentSystem;

		/// <summary>The active EventSystem. When the scene has none, one is made on first use.</summary>
		public static EventSystem current
		{
			get
			{
				if (currentSystem) return currentSystem;
				systems.RemoveAll(s => !s);
				currentSystem = systems.Count > 0 ? systems[0] : new GameObject("EventSystem").AddComponent<EventSystem>();
				return currentSystem;
			}
		}

		protected override void OnEnable()
		{
			if (!systems.Contains(this)) systems.Add(this);
			if (!currentSystem) currentSystem = this;
		}
		protected override void OnDisable()
		{
			systems.Remove(this);
			if (currentSystem == this) currentSystem = null;
		}

		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult { }

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public InputButton button { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	/// <summary>Sends an event to the handlers on a GameObject, as Unity's input module does; the host
	/// uses it to deliver clicks, drags and drops.</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);
		public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop((PointerEventData)d);

		/// <summary>Calls functor on every handler of type T on target (enabled, on an active object); true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = new List<T>();
			if (target && target.activeInHierarchy)
				foreach (Component c in target.GetComponents<Component>())
					if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the first object from root up through its parents that handles it.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}
}
