/*
 * Wraps an Audience Network interstitial as an AdBase. Init creates the ad object, wires its load,
 * failure and close delegates, and starts loading. A failed load or a completed show starts
 * ReloadAd on the mediation manager. ReloadAd waits WaitTime, disposes the old ad and calls Init
 * again. The isReload flag carries a failure into that next Init so it picks the next placement
 * id. CanShow reports ready only between a successful load and the next ShowAds.
 */
using AudienceNetwork;
using System.Collections;
using UnityEngine;

public class FacebookInterstitial : AdBase {
    private const string mPlacementId = "YOUR_FACEBOOK_PLACEMENT_ID";
    private InterstitialAd interstitialAd;

    private HandleResult mResult;

    private bool isLoaded;
    private long lastLoadTime;

    private bool isShow;
    private bool isReload;


    public FacebookInterstitial() {
        Enable = true;
    }

    public override AdId GetId() {
        return AdId.FACEBOOK_INTERSTITAL;
    }

    public override string GetName() {
        return "FACEBOOK_INTERSTITAL";
    }

    protected override string GetDefaultAds() {
        return string.Empty;
    }

    protected override string GetDefaultPlacementId() {
        return string.Empty;
    }

    public override void Init() {
        // After a failed load, the next placement id is used and the flag is cleared. Otherwise
        // the id comes from SwitchPlacementId.
        if (isReload) {
            interstitialAd = new InterstitialAd(GetNextPlacementId());
            isReload = false;
        } else {
            interstitialAd = new InterstitialAd(SwitchPlacementId());
        }

        interstitialAd.Register(Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.InterstitialAdDidLoad = () => {
            Jalsarix.Mediation.Debugger.Log("Interstitial ad loaded.");
            isLoaded = true;
        };

        // Only failures set isReload, so the reload that follows a normal close goes through
        // SwitchPlacementId instead.
        interstitialAd.InterstitialAdDidFailWithError = (string error) => {
            Jalsarix.Mediation.Debugger.Log("Interstitial ad failed to load with error: " + error);
            isReload = true;
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
        };

        interstitialAd.InterstitialAdWillLogImpression = () => {
            Jalsarix.Mediation.Debugger.Log("Interstitial ad logged impression.");
        };

        interstitialAd.InterstitialAdDidClick = () => {
            Jalsarix.Mediation.Debugger.Log("Interstitial ad clicked.");
        };

        interstitialAd.InterstitialAdDidClose = () => {
            // Reports success on every close, without a separate reward or completion signal.
            HandleAdResult(AdResult.AD_SUCCESS);
            isShow = false;
            Jalsarix.Mediation.Debugger.Log("Interstitial ad closed");
        };

        interstitialAd.LoadAd();
        lastLoadTime = Jalsarix.Mediation.TimeUtils.GetCurrentUTSeconds();
        Jalsarix.Mediation.Debugger.Log("facebookInter init!!");
    }

    public override AdResultReason CanShow(string placesmentId) {
        if (placesmentId != GetCurrentPlacementId()) {
            return AdResultReason.eIsloading_Other;
        }

        if (isLoaded) {
            return AdResultReason.eReady;
        }

        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, string places) {
        interstitialAd.Show();
        // Clearing isLoaded makes CanShow return eIsloading until the next load completes.
        isLoaded = false;
        isShow = true;
        mResult = result;
        ShowPlaces = places;
    }

    private IEnumerator ReloadAd() {
        yield return new WaitForSeconds(WaitTime);

        // The old ad is disposed before Init replaces it with a fresh InterstitialAd and new
        // delegates.
        interstitialAd.Dispose();
        Init();
        ReducePlayCount();
        CheckResetPlayCount();
    }

    private void HandleAdResult(AdResult result) {
        if (mResult != null) {
            mResult(result, GetName(), GetCurrentPlacementId(), ShowPlaces);
            mResult = null;
            // The reload is started only when a pending callback existed, so a close with no
            // ShowAds caller does not trigger a reload from here.
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
        }
    }
}
