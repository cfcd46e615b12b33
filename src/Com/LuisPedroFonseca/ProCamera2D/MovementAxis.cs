/*
 * The pair of axes a movement uses: XY, XZ or YZ, with XY as the zero default.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum MovementAxis
	{
		XY,
		XZ,
		YZ
	}
}
