/*
 * Two rail trigger modes, with Disable as zero and so the default value.
 */
namespace Com.LuisPedroFonseca.ProCamera2D {
	
	public enum TriggerRailsMode {
		Disable,
		Enable
	}
}
