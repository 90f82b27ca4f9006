/*
 * Adapts the AppLovin SDK to the AdBase mediation interface for rewarded interstitials. Init
 * configures and initializes the SDK, then requests the first ad. SDK events arrive as strings
 * through HandleMsg, on the GameObject registered as the listener. After a close or a load
 * failure, a coroutine waits WaitTime and loads again, on the same placement or the next one. The
 * callback stored by ShowAds is invoked once, when a reward is approved.
 */
using UnityEngine;
using System.Collections;

public class AppLovinAds : AdBase {
	private const string mPlacementId = "rewardedVideo";
	private HandleResult mResult;

	public AppLovinAds (){
	}

	protected override string GetDefaultAds () {
		return string.Empty;
	}

	protected override string GetDefaultPlacementId () {
		return string.Empty;
	}

	public override AdId GetId () {
		return AdId.APPLOVING;
	}

	public override string GetName () {
		return "APPLOVIN";
	}

	public override void  Init () {
		AppLovin.SetHasUserConsent("true");
		AppLovin.SetSdkKey (GetCurrentAdsId()); 
		AppLovin.InitializeSdk();

		AppLovin.LoadRewardedInterstitial(GetCurrentPlacementId());

        if (DebugManager.Instance.TestAdsDebug)
        {
        }
	}

	public override AdResultReason CanShow(string placesmentId) {
		// Asking about any placement other than the current one reports eIsloading_Other instead
		// of checking the SDK.
		if (placesmentId != GetCurrentPlacementId ()) {
			return AdResultReason.eIsloading_Other;
		}

		if (AppLovin.IsIncentInterstitialReady (GetCurrentPlacementId ())) {
			return AdResultReason.eReady;
		}	

		return AdResultReason.eIsloading;
	}

	public override void  ShowAds (HandleResult result, string places) {
		mResult = result;
		AppLovin.ShowRewardedInterstitialForZoneId (GetCurrentPlacementId ());
		CheckResetPlayCount ();
		ShowPlaces = places;
	}

	public override void RegisterGameobject (GameObject go) {
		// The SDK addresses events by object name, so this GameObject must receive the messages
		// that are passed to HandleMsg.
		AppLovin.SetUnityAdListener (go.name);
	}

	public override void HandleMsg (string ev) {
		if (ev.Contains ("DISPLAYEDINTER")) {
			
		} else if (ev.Contains ("HIDDENINTER") || ev.Contains ("HIDDENREWARDED")) {
			if (Jalsarix.Mediation.UnityMainThreadDispatcher.Instance () != null) {
				Jalsarix.Mediation.UnityMainThreadDispatcher.Instance ().Enqueue (ReloadAd (false));
			}
		} else if (ev.Contains ("LOADED")) {
			
		} else if (string.Equals (ev, "LOADFAILED")) {
			if (Jalsarix.Mediation.UnityMainThreadDispatcher.Instance () != null) {
				Jalsarix.Mediation.UnityMainThreadDispatcher.Instance ().Enqueue (ReloadAd (true));
			}
		} else if (string.Equals (ev, "REWARDAPPROVED") || string.Equals (ev, "REWARDAPPROVEDINFO")) {
			if (Jalsarix.Mediation.UnityMainThreadDispatcher.Instance () != null) {
				// Runs the reward callback on the main thread when a dispatcher exists, and inline
				// otherwise.
				Jalsarix.Mediation.UnityMainThreadDispatcher.Instance ().Enqueue (() => {
					HandleSuccess ();
				});
			} else {
				HandleSuccess ();
			}
		}
	}

	private IEnumerator ReloadAd(bool gotoNext = false) {
        UnityEngine.Debug.Log("applovin ymym  ReloadAd "+WaitTime);
		yield return new WaitForSeconds(WaitTime);

		if (gotoNext) {
			AppLovin.LoadRewardedInterstitial (GetNextPlacementId ());
		} else {
			AppLovin.LoadRewardedInterstitial (GetCurrentPlacementId ());
		}
        UnityEngine.Debug.Log("applovin ymym  ReloadAd " + GetCurrentPlacementId());
        ReducePlayCount();
		CheckResetPlayCount ();
	}

	void HandleSuccess() {
		if (mResult != null) {
			mResult (AdResult.AD_SUCCESS, GetName (), GetCurrentPlacementId(), ShowPlaces);
			// Clearing the callback makes a duplicate reward event a no-op until the next ShowAds.
			mResult = null;
		}
	}
}
