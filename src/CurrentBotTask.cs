public enum CurrentBotTask {
	/// <summary>
	/// SUPPLYSEARCH is zero, so an unset task reads as SUPPLYSEARCH.
	/// </summary>
	SUPPLYSEARCH, //-- Bot needs a refill
	RESUPPLY, //-- Heading back to base for refill rearm, etc.
	TARGETSEARCH, //-- LOOK FOR ENEMY PLAYERS
	ENGAGE, //-- WALK TOWARD CURRENT TARGET PLAYER
	RETREAT, //-- Running back to base to get respawned
	DEFEND, //-- Waiting in corner to shoot at initially heading towards or near player
	SATISFIED //-- Bot has had good amount of playtime, does nothing
}
