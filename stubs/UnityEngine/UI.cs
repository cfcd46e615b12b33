// Part of the stand-in for Unity's engine (UnityEngine.UI, plus Canvas and CanvasGroup of UnityEngine):
// the UI components src/ uses. They hold their values and run their events (Button clicks, Toggle and
// Slider changes, InputField edits); nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of the visible UI elements: a colour, no drawing.</summary>
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;

		public Color color { get => m_Color; set => m_Color = value; }
		/// <summary>The RectTransform (a UI object always has one; a plain Transform is replaced on first use).</summary>
		public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
	}

	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = "";

		public string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
	}

	/// <summary>Base of the controls.</summary>
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => m_OnClick;

		/// <summary>Runs onClick if the button is interactable.</summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleGroup group { get; set; }
		public ToggleEvent onValueChanged => m_OnValueChanged;

		/// <summary>Setting it fires onValueChanged when the value changes; in a group, turning one on turns
		/// the others off, and the last toggle on stays on.</summary>
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (group != null && group.isActiveAndEnabled && IsActive() && (m_IsOn || !group.AnyTogglesOn()))
				{
					m_IsOn = true;
					group.NotifyToggleOn(this);
				}
				m_OnValueChanged.Invoke(m_IsOn);
			}
		}

		public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
	}

	/// <summary>Its members are the active, enabled Toggles whose group is this one.</summary>
	public class ToggleGroup : UIBehaviour
	{
		IEnumerable<Toggle> Members() => Host.AllComponents<Toggle>().Where(t => t.group == this && t.IsActive());

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in Members().ToList())
				if (t != toggle) t.isOn = false;
		}
		public bool AnyTogglesOn() => Members().Any(t => t.isOn);
	}

	public class Slider : Selectable
	{
		[System.Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged => m_OnValueChanged;
		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }

		/// <summary>Kept between minValue and maxValue; fires onValueChanged on change.</summary>
		public float value { get => m_Value; set => Set(value); }
		public void SetValueWithoutNotify(float input) => Set(input, false);

		void Set(float input, bool sendCallback = true)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}
	}

	public class InputField : Selectable
	{
		[System.Serializable] public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] Text m_TextComponent;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		bool focused;

		public SubmitEvent onEndEdit => m_OnEndEdit;
		public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }

		/// <summary>Setting it to a new value updates the text component.</summary>
		public string text
		{
			get => m_Text;
			set
			{
				value ??= "";
				if (m_Text == value) return;
				m_Text = value;
				UpdateLabel();
			}
		}

		void UpdateLabel()
		{
			if (m_TextComponent) m_TextComponent.text = m_Text;
		}

		protected override void Start() => UpdateLabel();

		public void ActivateInputField() => focused = IsActive();
		/// <summary>Ends editing: onEndEdit gets the text if the field was being edited.</summary>
		public void DeactivateInputField()
		{
			if (!focused) return;
			focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}
	}

	public class ScrollRect : UIBehaviour { }
}
