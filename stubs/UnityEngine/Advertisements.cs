// Stands in for Unity Ads (namespace UnityEngine.Advertisements). There is no ad network here: every
// placement is ready, and Show plays the "video" at once and reports it watched to the end
// (ShowResult.Finished), so a rewarded video always pays out.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		/// <summary>Called with the outcome when the ad closes.</summary>
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;

		/// <summary>Shows the ad: it runs to the end and the callback gets Finished.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement: showing '" + placementId + "' (stand-in: watched to the end).");
			showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
