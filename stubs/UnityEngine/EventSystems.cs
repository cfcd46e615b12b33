// Part of the stand-in for Unity's engine (UnityEngine.EventSystems): UIBehaviour, the EventSystem,
// event data, the handler interfaces and ExecuteEvents. There is no graphic raycaster: the UI under the
// pointer is whatever the host sets in EventSystem.objectUnderPointer (none by default).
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
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() => isActiveAndEnabled;
		public bool IsDestroyed() => this == null;
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnTransformParentChanged() { }
		protected virtual void OnCanvasGroupChanged() { }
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
			set => currentSystem = value;
		}

		/// <summary>Set by the host: the UI object under the pointer (null: no UI there). Read by
		/// IsPointerOverGameObject and RaycastAll.</summary>
		public static GameObject objectUnderPointer { get; set; }

		GameObject selected;
		public GameObject firstSelectedGameObject { get; set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;
		public bool alreadySelecting { get; private set; }
		public GameObject currentSelectedGameObject => selected ? selected : null;
		public bool isFocused => true;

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

		public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
		public bool IsPointerOverGameObject(int pointerId) => objectUnderPointer && objectUnderPointer.activeInHierarchy;

		/// <summary>Fills raycastResults with the host-set object under the pointer, if any.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			if (IsPointerOverGameObject())
				raycastResults.Add(new RaycastResult { gameObject = objectUnderPointer, screenPosition = eventData.position, index = 0 });
		}

		/// <summary>Selects a GameObject, sending OnDeselect to the old one and OnSelect to the new one.</summary>
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (alreadySelecting || selected == this.selected) return;
			alreadySelecting = true;
			pointer ??= new BaseEventData(this);
			if (this.selected) ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
			this.selected = selected;
			if (selected) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			alreadySelecting = false;
		}
		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);
	}

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual bool used => m_Used;
		public virtual void Use() => m_Used = true;
		public virtual void Reset() => m_Used = false;
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
		public GameObject selectedObject
		{
			get => system != null ? system.currentSelectedGameObject : null;
			set => system?.SetSelectedGameObject(value, this);
		}
	}

	public enum MoveDirection { Left, Up, Right, Down, None }

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; } = MoveDirection.None;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
		public bool isValid => gameObject != null;
		public void Clear() => this = default;
		public override string ToString() => "Name: " + (gameObject ? gameObject.name : "") + ", screenPosition: " + screenPosition;
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerClick { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; } = -1;
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; } = true;
		public bool dragging { get; set; }
		public InputButton button { get; set; }

		GameObject press;
		public GameObject pointerPress
		{
			get => press;
			set { if (press == value) return; lastPress = press; press = value; }
		}

		public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
		public bool IsScrolling() => scrollDelta.sqrMagnitude > 0f;
		public override string ToString() => "position: " + position + ", delta: " + delta + ", button: " + button;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	/// <summary>Sends an event to the handlers on a GameObject, as Unity's input module does; the host
	/// uses it to deliver clicks, drags and drops.</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class => data as T ?? throw new System.ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
		public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d));
		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
		public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, d) => h.OnCancel(d);

		/// <summary>The components of target that take the event: enabled, on an active object.</summary>
		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			var list = new List<T>();
			if (!target || !target.activeInHierarchy) return list;
			foreach (Component c in target.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
			return list;
		}

		/// <summary>Calls functor on every handler of type T on target; true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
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

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}
}
