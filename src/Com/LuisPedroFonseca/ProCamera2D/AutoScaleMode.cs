/*
 * Rounding choices for auto scaling: none, floor, ceiling or round.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum AutoScaleMode
	{
		None,
		Floor,
		Ceil,
		Round
	}
}
