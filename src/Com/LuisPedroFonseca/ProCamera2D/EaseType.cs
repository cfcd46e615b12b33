/*
 * Four easing curves; EaseInOut is zero, so it is the default value.
 */
namespace Com.LuisPedroFonseca.ProCamera2D {
	
	public enum EaseType {
		EaseInOut,
		EaseOut,
		EaseIn,
		Linear
	}
}
