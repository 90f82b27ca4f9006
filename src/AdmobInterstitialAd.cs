/*
 * Wraps an AdMob interstitial for the mediation: Init builds and loads an ad, CanShow reports
 * readiness for a placement, and ShowAds plays it and keeps the caller's callback. A failed load
 * or a reported close starts ReloadAd on AdMediationManager's coroutines. After WaitTime, ReloadAd
 * destroys the ad and calls Init again, so loading repeats. isReload is set only by a failed load
 * and makes the next Init take GetNextPlacementId instead of SwitchPlacementId.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;

/// <summary>
/// An AdMob interstitial, rotating placements as FacebookInterstitial does. A new InterstitialAd is
/// created on every reload.
/// </summary>
public class AdmobInterstitialAd : AdBase
{
    private InterstitialAd interstitialAd;

    private HandleResult mResult;

    private bool isLoaded;
    private bool isReload;

    public AdmobInterstitialAd()
    {
        Enable = true;
    }

    public override AdId GetId()
    {
        return AdId.ADMOB_INTERSTITAL;
    }

    public override string GetName()
    {
        return "ADMOB_INTERSTITAL";
    }

    protected override string GetDefaultAds()
    {
        return string.Empty;
    }

    protected override string GetDefaultPlacementId()
    {
        return string.Empty;
    }

    public override void Init()
    {
        if (isReload)
        {
            // After a failed load, move to the next placement; clearing the flag sends a reload
            // after a close back through SwitchPlacementId.
            interstitialAd = new InterstitialAd(GetNextPlacementId());
            isReload = false;
        }
        else
        {
            interstitialAd = new InterstitialAd(SwitchPlacementId());
        }

        // Handlers go on each new ad, because Init replaces the object on every reload.
        interstitialAd.OnAdLoaded += (sender, args) =>
        {
            Jalsarix.Mediation.Debugger.Log("Admob interstitial loaded.");
            isLoaded = true;
        };
        interstitialAd.OnAdFailedToLoad += (sender, args) =>
        {
            Jalsarix.Mediation.Debugger.Log("Admob interstitial failed to load with error: " + args.Message);
            isReload = true;
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
        };
        interstitialAd.OnAdClosed += (sender, args) =>
        {
            HandleAdResult(AdResult.AD_SUCCESS);
            Jalsarix.Mediation.Debugger.Log("Admob interstitial closed");
        };

        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    public override AdResultReason CanShow(string placesmentId)
    {
        // Only the current placement can be ready; any other gets eIsloading_Other even while an
        // ad is loaded.
        if (placesmentId != GetCurrentPlacementId())
        {
            return AdResultReason.eIsloading_Other;
        }

        if (isLoaded)
        {
            return AdResultReason.eReady;
        }

        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, string places)
    {
        interstitialAd.Show();
        // Cleared at once so CanShow stops reporting ready until the next ad loads.
        isLoaded = false;
        mResult = result;
        ShowPlaces = places;
    }

    /// <summary>
    /// The old ad is destroyed before Init replaces it.
    /// </summary>
    private IEnumerator ReloadAd()
    {
        yield return new WaitForSeconds(WaitTime);

        interstitialAd.Destroy();
        Init();
        // These run after Init has put the new ad and its placement in place.
        ReducePlayCount();
        CheckResetPlayCount();
    }

    /// <summary>
    /// Reports once per show, then starts the reload.
    /// </summary>
    private void HandleAdResult(AdResult result)
    {
        if (mResult != null)
        {
            mResult(result, GetName(), GetCurrentPlacementId(), ShowPlaces);
            mResult = null;
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
        }
    }
}
