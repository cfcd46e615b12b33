// Stands in for the third-party ProCamera2D package (namespace Com.LuisPedroFonseca.ProCamera2D):
// the MinMaxSlider inspector attribute that src/Com/LuisPedroFonseca/ProCamera2D/ConstantShakeLayer
// puts on a Vector2. There is no inspector here, so it carries nothing.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class MinMaxSliderAttribute : PropertyAttribute
	{
		public MinMaxSliderAttribute(float min, float max)
		{
		}
	}
}
