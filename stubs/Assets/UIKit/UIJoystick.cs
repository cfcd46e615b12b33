// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the on-screen
// joystick UIJoystick. Written from its caller in src/ (JoystickInput reads JoystickAxis), not from
// the package.
//
// Pressing and dragging the stick moves its handle away from the joystick's centre, at most
// `radius` screen units; JoystickAxis is that offset divided by the radius (each axis between -1
// and 1, length at most 1). Letting go puts the handle back in the centre and the axis to zero.
// The host may also set JoystickAxis directly.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIJoystick : UIBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		[SerializeField] RectTransform m_Handle;
		[SerializeField] float m_Radius = 50f;

		Vector2 m_Axis;

		/// <summary>The moving part of the stick (optional): placed at radius * JoystickAxis from the centre.</summary>
		public RectTransform handle { get => m_Handle; set { m_Handle = value; PlaceHandle(); } }

		/// <summary>How far, in screen units, the handle can move from the centre.</summary>
		public float radius { get => m_Radius; set => m_Radius = Mathf.Max(0.0001f, value); }

		/// <summary>Where the stick points: x right, y up, length at most 1.</summary>
		public Vector2 JoystickAxis
		{
			get => m_Axis;
			set
			{
				m_Axis = Vector2.ClampMagnitude(value, 1f);
				PlaceHandle();
			}
		}

		public void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

		public void OnDrag(PointerEventData eventData)
		{
			if (!IsActive()) return;
			Vector2 center = transform.position;
			JoystickAxis = (eventData.position - center) / Mathf.Max(0.0001f, m_Radius);
		}

		public void OnPointerUp(PointerEventData eventData) => JoystickAxis = Vector2.zero;

		protected override void OnDisable() => JoystickAxis = Vector2.zero;

		void PlaceHandle()
		{
			if (m_Handle != null) m_Handle.anchoredPosition = m_Axis * m_Radius;
		}
	}
}
