/*
 * Names Unity's LateUpdate and FixedUpdate steps plus a manual option; LateUpdate is the default.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum UpdateType
	{
		LateUpdate,
		FixedUpdate,
		ManualUpdate
	}
}
