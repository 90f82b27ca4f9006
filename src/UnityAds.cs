/*
 * Adapts Unity Ads rewarded video as one ad source. Init calls Advertisement.Initialize only when
 * the platform is supported, Unity Ads is not yet initialized and the current placement id is not
 * empty; it passes that id as the game id and _isDebug as the test-mode flag. Readiness checks and
 * shows always use the fixed "rewardedVideo" placement, while the id that is compared and reported
 * back is the configured one. Results arrive in HandleShowResult, which maps Finished, Skipped and
 * Failed to success, cancel and failure.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : AdBase {
    public bool enableTestMode = true;
    public bool showInfoLogs = false;
    public bool showDebugLogs = false;
    public bool showWarningLogs = true;
    public bool showErrorLogs = true;
    private AdBase.HandleResult mResult = null;
    const string mPlacementId = "rewardedVideo";

    public UnityAds()
    {
        Order = 3;
    }

    public override AdId GetId()
    {
        return AdId.UNITY_VIDEO;
    }

    public override string GetName()
    {
        return "UNITY_VIDEO";
    }

    public override void Init()
    {
        if(!Advertisement.isSupported){
            return;
        }
        if(!Advertisement.isInitialized && !string.IsNullOrEmpty(GetCurrentPlacementId())){
            Advertisement.Initialize(GetCurrentPlacementId(), _isDebug);
            Jalsarix.Mediation.Debugger.Log(string.Format("ymym unity init :  {0}   {1}  ",GetCurrentPlacementId(),_isDebug));
        }
    }

    protected override string GetDefaultAds()
    {
        return string.Empty;
    }

    protected override string GetDefaultPlacementId()
    {
        return string.Empty;
    }

    public override AdResultReason CanShow(string placesmentId)
    {
        // Any id other than the configured one returns eIsloading_Other. Readiness is then checked
        // on the fixed mPlacementId, not on the argument.
        if (placesmentId != GetCurrentPlacementId())
        {
            return AdResultReason.eIsloading_Other;
        }
        if (Advertisement.IsReady(mPlacementId))
        {
            return AdResultReason.eReady;
        }
        return AdResultReason.eIsloading;
    }

    public override void ShowAds(AdBase.HandleResult result, string places)
    {
       
        mResult = result;
        ShowPlaces = places;
         // The callback and places are stored before Show so that an immediate result still has
         // somewhere to go.
         var options = new ShowOptions { resultCallback = HandleShowResult};
        Advertisement.Show(mPlacementId, options);
         CheckResetPlayCount();
    }

    /// <summary>
    /// Unlike the IronSource and Vungle adapters, this handler does not clear mResult, so the
    /// callback stays attached until the next ShowAds call replaces it.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (mResult != null)
                {
                    mResult(AdResult.AD_SUCCESS, GetName(), GetCurrentPlacementId(), ShowPlaces);
                }
                break;
            case ShowResult.Skipped:
                if (mResult != null)
                {
                    mResult(AdResult.AD_CANCEL, GetName(), GetCurrentPlacementId(), ShowPlaces);
                }
                break;
            case ShowResult.Failed:
                if (mResult != null)
                {
                    mResult(AdResult.AD_FAILED, GetName(), GetCurrentPlacementId(), ShowPlaces);
                }
                break;
        }
    }
}
