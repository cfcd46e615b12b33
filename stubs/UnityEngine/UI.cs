// Part of the stand-in for Unity's engine (UnityEngine.UI, plus Canvas and CanvasGroup of UnityEngine):
// the UI components src/ uses. They hold their values and run their events (Button clicks, Toggle and
// Slider changes, InputField edits); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public float planeDistance { get; set; } = 100f;
		public bool pixelPerfect { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() is Canvas c && c) root = c;
				return root;
			}
		}
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;
		public float alpha { get => groupAlpha; set => groupAlpha = Mathf.Clamp01(value); }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of the visible UI elements: colour and raycast flag, no drawing.</summary>
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
		/// <summary>The RectTransform (a UI object always has one; a plain Transform is replaced on first use).</summary>
		public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
		public Canvas canvas => GetComponentInParent<Canvas>();
		public int depth => transform.GetSiblingIndex();

		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		/// <summary>No animation: the target colour or alpha is applied at once.</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
			color = new Color(color.r, color.g, color.b, alpha);
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField, TextArea] protected string m_Text = "";
		[SerializeField] int m_FontSize = 14;

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public override string ToString() => m_Text;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField, Range(0, 1)] float m_FillAmount = 1f;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Sprite overrideSprite { get => m_OverrideSprite ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
		[NonSerialized] Sprite m_OverrideSprite;
		public Type type { get => m_Type; set => m_Type = value; }
		/// <summary>Share of the image drawn when filled, kept between 0 and 1.</summary>
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;
		public bool preserveAspect { get; set; }
	}

	/// <summary>Base of the controls: interactable unless turned off here or by a CanvasGroup above.</summary>
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
		public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }

		/// <summary>interactable, and every CanvasGroup above (up to one that ignores its parents) allows it.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual void Select()
		{
			if (IsActive() && IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		/// <summary>Runs onClick if the button is active, enabled and interactable.</summary>
		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}
		public virtual void OnSubmit(BaseEventData eventData) => Press();

	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition { None, Fade }
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public Graphic graphic { get; set; }
		public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
		public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		/// <summary>Setting it fires onValueChanged when the value changes; in a group, turning one on turns the others off.</summary>
		public bool isOn { get => m_IsOn; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				m_Group = value;
				if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
			}
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				// In a group that cannot be all off, the last toggle on stays on.
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
			if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
		}

		void InternalToggle()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			InternalToggle();
		}
		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();

	}

	/// <summary>Its members are the active, enabled Toggles whose group is this one.</summary>
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

		IEnumerable<Toggle> Members() => Host.AllComponents<Toggle>().Where(t => t.group == this && t.IsActive());

		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (Toggle t in Members().ToList())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
		}
		public bool AnyTogglesOn() => Members().Any(t => t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => Members().Where(t => t.isOn);
		public void SetAllTogglesOff(bool sendCallback = true)
		{
			bool old = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle t in Members().ToList())
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			m_AllowSwitchOff = old;
		}
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public Direction direction { get; set; }
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }

		/// <summary>Kept between minValue and maxValue (whole when wholeNumbers); fires onValueChanged on change.</summary>
		public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
		public float normalizedValue
		{
			get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue));
			set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
		}
		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		float Clamp(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			return m_WholeNumbers ? Mathf.Round(v) : v;
		}
		protected virtual void Set(float input, bool sendCallback = true)
		{
			float newValue = Clamp(input);
			if (m_Value == newValue) return;
			m_Value = newValue;
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}

	}

	public class InputField : Selectable, ISubmitHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] int m_CharacterLimit;
		[SerializeField] Text m_TextComponent;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		int caret;

		public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		[Obsolete("onValueChange has been renamed to onValueChanged")]
		public OnChangeEvent onValueChange { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
		public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
		public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
		public ContentType contentType { get; set; }
		public LineType lineType { get; set; }
		public bool multiLine => lineType != LineType.SingleLine;
		public bool readOnly { get; set; }
		public bool isFocused { get; private set; }
		public bool wasCanceled { get; private set; }
		/// <summary>Longest text kept (0: no limit); longer text is cut.</summary>
		public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = Math.Max(0, value); text = m_Text; } }
		public int caretPosition { get => Math.Min(caret, m_Text.Length); set => caret = Math.Max(0, Math.Min(value, m_Text.Length)); }

		/// <summary>Setting it (limited to characterLimit) updates the text component and fires onValueChanged on change.</summary>
		public string text { get => m_Text; set => SetText(value, true); }
		public void SetTextWithoutNotify(string input) => SetText(input, false);

		void SetText(string input, bool sendCallback)
		{
			input ??= "";
			if (m_CharacterLimit > 0 && input.Length > m_CharacterLimit) input = input.Substring(0, m_CharacterLimit);
			if (m_Text == input) return;
			m_Text = input;
			caret = Math.Min(caret, m_Text.Length);
			UpdateLabel();
			if (sendCallback) m_OnValueChanged.Invoke(m_Text);
		}

		void UpdateLabel()
		{
			if (m_TextComponent) m_TextComponent.text = m_Text;
			if (m_Placeholder) m_Placeholder.enabled = m_Text.Length == 0;
		}

		protected override void Start() => UpdateLabel();

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			isFocused = true;
			wasCanceled = false;
			caret = m_Text.Length;
		}
		/// <summary>Ends editing: onEndEdit gets the text if the field was being edited.</summary>
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			m_OnEndEdit.Invoke(m_Text);
		}
		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (isFocused) DeactivateInputField();
			else ActivateInputField();
		}

	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		Vector2 position = new Vector2(0f, 1f);

		public RectTransform content { get => m_Content; set => m_Content = value; }
		public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public bool inertia { get; set; } = true;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		/// <summary>Scroll position, each axis kept between 0 and 1 (0,1 is top left); fires onValueChanged on change.</summary>
		public Vector2 normalizedPosition
		{
			get => position;
			set
			{
				var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if (v == position) return;
				position = v;
				m_OnValueChanged.Invoke(position);
			}
		}
		public float horizontalNormalizedPosition { get => position.x; set => normalizedPosition = new Vector2(value, position.y); }
		public float verticalNormalizedPosition { get => position.y; set => normalizedPosition = new Vector2(position.x, value); }
		public void StopMovement() => velocity = Vector2.zero;
	}
}
