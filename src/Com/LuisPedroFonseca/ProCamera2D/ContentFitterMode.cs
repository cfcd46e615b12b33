/*
 * Ways to fit content: keep the aspect ratio, or fix the width, or fix the height.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum ContentFitterMode
	{
		AspectRatio,
		FixedWidth,
		FixedHeight
	}
}
