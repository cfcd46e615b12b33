/*
 * Whether following applies on both axes, or only on the horizontal or the vertical one.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum FollowMode
	{
		BothAxis,
		HorizontalAxis,
		VerticalAxis,
	}
}
