/*
 * Four directions a door can face, with Left as the zero default.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
	public enum DoorDirection
	{
		Left,
		Right,
		Up,
		Down
	}
}
