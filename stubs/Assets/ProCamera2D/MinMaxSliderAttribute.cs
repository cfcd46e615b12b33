// Stands in for the third-party ProCamera2D package (namespace Com.LuisPedroFonseca.ProCamera2D):
// the MinMaxSlider inspector attribute that src/Com/LuisPedroFonseca/ProCamera2D/ConstantShakeLayer
// puts on a Vector2 (x the low end, y the high end, both between min and max). It only carries its
// limits; there is no inspector here.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class MinMaxSliderAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public MinMaxSliderAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
