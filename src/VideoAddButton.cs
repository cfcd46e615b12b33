/*
 * Plays a Unity Ads rewarded video on request and, only when playback reaches the end, passes the
 * configured Reward offer to whatever callback is assigned.
 */
using DranoDex;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAddButton : MonoBehaviour
{
    public PurchaseOffer Reward;

    public delegate void OnSuccessfullyShownDelegate(PurchaseOffer offer);
    public OnSuccessfullyShownDelegate adWatchedCallback;

    public void ShowRewardedAd()
    {
        // Does nothing if no ad is loaded for the placement, so no callback fires.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Skipped or failed plays only log; a missing callback silently drops the reward.
                if (null != adWatchedCallback)
                {
                    adWatchedCallback(Reward);
                }

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
