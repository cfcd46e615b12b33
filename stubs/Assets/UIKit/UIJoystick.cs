// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the on-screen
// joystick UIJoystick. Written from its caller in src/ (JoystickInput reads JoystickAxis), not from
// the package.
//
// There is no pointer here: the host sets JoystickAxis (x right, y up). Disabling the stick lets
// go of it (the axis goes back to zero).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIJoystick : UIBehaviour
	{
		public Vector2 JoystickAxis { get; set; }

		protected override void OnDisable() => JoystickAxis = Vector2.zero;
	}
}
