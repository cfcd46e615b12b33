// Stands in for Unity Ads (namespace UnityEngine.Advertisements). There is no ad network here: the
// service counts as initialized, every placement is ready, and Show plays the "video" at once and
// reports it watched to the end (ShowResult.Finished), so a rewarded video always pays out.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		/// <summary>Called with the outcome when the ad closes.</summary>
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		/// <summary>True from the start (the engine's Ads service initializes itself).</summary>
		public static bool isInitialized { get; private set; } = true;
		public static bool isShowing { get; private set; }
		public static bool testMode { get; private set; }
		public static string gameId { get; private set; } = "";

		public static void Initialize(string gameId) => Initialize(gameId, false);
		public static void Initialize(string gameId, bool testMode)
		{
			Advertisement.gameId = gameId ?? "";
			Advertisement.testMode = testMode;
			isInitialized = true;
		}

		public static bool IsReady() => IsReady(null);
		/// <summary>Every placement is ready once initialized (and no ad is showing).</summary>
		public static bool IsReady(string placementId) => isInitialized && !isShowing;

		public static void Show() => Show(null, null);
		public static void Show(ShowOptions showOptions) => Show(null, showOptions);
		public static void Show(string placementId) => Show(placementId, null);
		/// <summary>Shows the ad: it runs to the end and the callback gets Finished.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (!IsReady(placementId))
			{
				showOptions?.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			isShowing = true;
			Debug.Log("Advertisement: showing '" + (placementId ?? "video") + "' (stand-in: watched to the end).");
			isShowing = false;
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
