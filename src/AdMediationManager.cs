/*
 * Sets up ad mediation for the game. Start attaches a main-thread dispatcher and creates
 * IronSource and Vungle event objects that persist across scenes, and Init builds the reward and
 * interstitial managers from two JSON strings. Callers check IsCanShow or IsCanShowInterstitial,
 * then call ShowVideo, which saves the caller's callback and sends the show to the reward manager,
 * or to the interstitial manager when that fallback is enabled. Outcomes return through ShowResult
 * to the saved callback, while OnVideoShow and OnInterstitialShow pass show events to the public
 * delegates.
 */
using UnityEngine;

using Jalsarix.Mediation;


/// <summary>
/// Manager obj
/// </summary>
public class AdMediationManager : MonoSingleton<AdMediationManager>
{
    public delegate void AdMediationResult(AdResult result, string name, string placementId, string places);
    public delegate void InterstitialShow(AdBase ad, string places);
    public delegate void VideoShow(AdBase ad, string places);
    public bool Debug;
    public bool SetSupportInterstitalADInVideo = true;          // 激励视频advert if interstitial advert is not available
    public MediationPlayerPrefs playerPrefs = new MediationPlayerPrefs();
    RewardAdsManager rewardAd;
    InterstitialAdsManager interstitialAd;
    AdMediationResult action;
    public VideoShow VideoShowCallback;
    public InterstitialShow InterstitialShowCallback;
    /// <summary>
    /// Set only by Init, so both availability checks return false until Init has run.
    /// </summary>
    bool isInit = false;
    void Start()
    {
        gameObject.AddComponent<UnityMainThreadDispatcher>();

        var IronSourceEvents = new GameObject("IronSourceEvents");
        IronSourceEvents.AddMissingComponent<IronSourceEvents>();
        IronSource.Agent.setConsent(true);

        var vungle = new GameObject("VungleManager");
        vungle.AddComponent<VungleManager>();
        // Kept alive across scene loads so the ad event handlers stay registered.
        DontDestroyOnLoad(vungle);

        DontDestroyOnLoad(IronSourceEvents);
    }

    void Update()
    {
    }



    void OnApplicationPause(bool pauseStatus)
    {
        IronSource.Agent.onApplicationPause(pauseStatus);
    }

    public void Init(string rewardJson, string interstitialAdJson)
    {
        Debugger.IsLog = true;
        rewardAd = new RewardAdsManager();
        interstitialAd = new InterstitialAdsManager();
        rewardAd.Init(gameObject, rewardJson);
        interstitialAd.Init(gameObject, interstitialAdJson);
        isInit = true;
        UnityEngine.Debug.Log("AdMediationManager  init");
    }
    public bool IsCanShow()
    {
        if (!isInit)
        {
            return false;
        }
        // The rewarded ad always wins when both are ready, and the interstitial is only a
        // fallback.
        if (rewardAd.IsCanShow())
        {
            return true;
        }
        if (SetSupportInterstitalADInVideo && interstitialAd.IsCanShow())
        {
            return true;
        }
        return false;
    }
    public bool IsCanShowInterstitial()
    {
        if (!isInit)
        {
            return false;
        }
        if (interstitialAd.IsCanShow())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// ShowVideo and ResetPlayCount use the managers without checking isInit, so Init must run
    /// first.
    /// </summary>
    public void ShowVideo(AdMediationResult result, string places = "default")
    {
        // Each call replaces the saved callback, so only the latest caller hears the result, and
        // if neither manager can show, the callback is never invoked.
        action = result;
        if (rewardAd.IsCanShow())
        {
            rewardAd.ShowAd(ShowResult, places);
        }
        else if (SetSupportInterstitalADInVideo && interstitialAd.IsCanShow())
        {
            interstitialAd.ShowAd(ShowResult, places);
            Jalsarix.Singleton<EventLogger>.Instance.LogEventTotal("ad_interstitial_from", "action", "video_supplement", false);
        }
    }
    /// <summary>
    /// Both managers report through this one method, which forwards to whatever callback ShowVideo
    /// saved last.
    /// </summary>
    protected void ShowResult(AdResult result, string name, string placementId, string places)
    {
        if (action != null)
        {
            action(result, name, placementId, places);
        }
    }
    public void onAppLovinEventReceived(string msg)
    {
        Debugger.Log("onAppLovinEventReceived  :  " + msg);
        // Before Init there is no reward manager, so messages that arrive early are only logged.
        if (rewardAd != null)
        {
            rewardAd.SendMsg(msg);
        }
    }
    public void OnVideoShow(AdBase ad, string places = "default")
    {
        if (VideoShowCallback != null)
        {
            VideoShowCallback(ad, places);
        }
        Debugger.Log(string.Format("OnVideoShow {0} {1} ", ad.GetName(), ad.GetCurrentPlacementId()));
    }
    public void OnInterstitialShow(AdBase ad, string places = "default")
    {
        if (InterstitialShowCallback != null)
        {
            InterstitialShowCallback(ad, places);
        }
        Debugger.Log(string.Format("OnInterstitialShow {0} {1} ", ad.GetName(), ad.GetCurrentPlacementId()));
    }
    public void ResetPlayCount(string name)
    {
        rewardAd.ResetPlayCount(name);
        interstitialAd.ResetPlayCount(name);
    }
}
