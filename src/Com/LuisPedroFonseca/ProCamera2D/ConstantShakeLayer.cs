/*
 * Settings for one shake layer: a frequency pair limited to 0.001–10, and horizontal, vertical and
 * depth amplitudes each limited to 0–100.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	[System.Serializable]
	public struct ConstantShakeLayer
	{
		[MinMaxSlider(0.001f, 10f)]
		public Vector2 Frequency;
		[Range(0, 100)]
		public float AmplitudeHorizontal;
		[Range(0, 100)]
		public float AmplitudeVertical;
		[Range(0, 100)]
		public float AmplitudeDepth;
	}
}
