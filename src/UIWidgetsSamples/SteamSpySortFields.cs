namespace UIWidgetsSamples
{
	/// <summary>
	/// SteamSpy sort fields.
	/// </summary>
	public enum SteamSpySortFields
	{
		/// <summary>
		/// Name.
		/// </summary>
		Name,
		
		/// <summary>
		/// Score rank.
		/// </summary>
		ScoreRank,
		
		/// <summary>
		/// Owners.
		/// </summary>
		Owners,
		
		/// <summary>
		/// Players.
		/// </summary>
		Players,
		
		/// <summary>
		/// Players in 2 weeks.
		/// </summary>
		PlayersIn2Week,
		
		/// <summary>
		/// Time.
		/// </summary>
		Time,
	}
}
