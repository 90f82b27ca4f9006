/*
 * Wraps the IronSource rewarded-video agent as one ad source. Init starts the agent with the
 * current ads id and subscribes four event handlers. ShowAds asks the agent to play the current
 * placement and keeps the caller's callback in adResult. Reward and show-failure events go through
 * HandleAdResult, which calls that callback once and then clears it, so a later event without a
 * new ShowAds call reports nothing. The ended and clicked events only log.
 */
using UnityEngine;
using Jalsarix.Mediation;

public class IronSourceAds : AdBase {

    /// <summary>
    /// Callback from the most recent ShowAds call; it is null when no show is waiting for a result.
    /// </summary>
    AdBase.HandleResult adResult = null;

    public IronSourceAds()
    {
        Order = 12;
    }

    public override AdId GetId()
    {
        return AdId.IRON_SOURCE_ADS;
    }

    public override string GetName()
    {
        return "IRON_SOURCE_MEDIATION";
    }

    protected override string GetDefaultPlacementId()
    {
        return string.Empty;
    }

    protected override string GetDefaultAds()
    {
        return string.Empty;
    }

    public override void Init()
    {
        IronSource.Agent.init(GetCurrentAdsId());
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        Debugger.Log(string.Format("ymym IronSource init :  {0}   {1}  ", GetCurrentAdsId(), GetCurrentPlacementId()));
    }

    private void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Debugger.Log("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        // A granted reward is reported as AD_SUCCESS. If the ad closes without this event, this
        // class reports nothing, because the ended handler only logs.
        HandleAdResult(AdResult.AD_SUCCESS);
    }

    //The Rewarded Video ad view has closed. Your activity will now regain its focus.
    void RewardedVideoAdEndedEvent()
    {
        Debugger.Log("unity-script: I got RewardedVideoAdEndedEvent");
    }
    //Invoked when the Rewarded Video failed to show
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debugger.Log("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        // A failed show is reported as AD_FAILED through the same one-shot callback.
        HandleAdResult(AdResult.AD_FAILED);
    }

    //Invoked when the video ad was clicked.
    void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {
        Debugger.Log("unity-script: I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
    }

    public override void ShowAds(AdBase.HandleResult mResult, string places)
    {
        Debug.Log("unity-script : Show Ad With placesmentId :" + GetCurrentPlacementId());
        // The placement id passed by the caller is not used here; the agent always plays the
        // configured current placement.
        IronSource.Agent.showRewardedVideo(GetCurrentPlacementId());
        this.adResult = mResult;
        this.ShowPlaces = places;
    }

    public override AdResultReason CanShow(string placesmentId)
    {
        // CanShow answers only for this source's own configured placement. Any other id returns
        // eIsloading_Other, so the manager can tell "not this source" apart from "this source, but
        // not loaded yet".
        if (placesmentId != GetCurrentPlacementId())
        {
            return AdResultReason.eIsloading_Other;
        }
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            return AdResultReason.eReady;
        }
        return AdResultReason.eIsloading;
    }

    private void HandleAdResult(AdResult result)
    {
        if (this.adResult != null)
        {
            adResult(result, GetName(), GetCurrentPlacementId(), ShowPlaces);
            // The callback is cleared after its first use, so a reward and a failure cannot both
            // reach the same caller.
            adResult = null;
        }
    }

}
