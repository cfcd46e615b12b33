/*
 * A trigger is either a circle or a rectangle; CIRCLE is zero.
 */
namespace Com.LuisPedroFonseca.ProCamera2D {
	
	public enum TriggerShape {
		CIRCLE,
		RECTANGLE
	}
}
