/*
 * Declares the kinds of transition effect, plus the direction and side values those effects can
 * take.
 */
namespace Com.LuisPedroFonseca.ProCamera2D {
	
	public enum TransitionsFXShaders
	{
		Fade,
		Circle,
		Shutters,
		Wipe,
		Blinds,
		Texture
	}
	
	public enum TransitionFXDirection {
		Horizontal,
		Vertical
	}
	
	public enum TransitionFXSide {
		Left,
		Right,
		Up,
		Down
	}
}
