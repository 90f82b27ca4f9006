using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Jalsarix.Mediation
{
    /// <summary>
    /// Rewarded video through AdMob, rotating placements as FacebookAds does. Disabled until Enable
    /// is set.
    /// </summary>
    public class AdmobAds : AdBase
    {
        RewardedAd rewardedAd;
        HandleResult mResult;
        bool isLoaded;
        bool isReload;

        public AdmobAds()
        {
            Enable = false;
        }

        public override AdId GetId()
        {
            return AdId.ADMOB_ADS;
        }

        public override string GetName()
        {
            return "ADMOB";
        }

        protected override string GetDefaultAds()
        {
            return string.Empty;
        }

        protected override string GetDefaultPlacementId()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates and loads a new rewarded ad. After a load error it advances to the next
        /// placement; otherwise it reuses the current one while it still has plays.
        /// </summary>
        public override void Init()
        {
            if (isReload)
            {
                rewardedAd = new RewardedAd(GetNextPlacementId());
                isReload = false;
            }
            else
            {
                rewardedAd = new RewardedAd(SwitchPlacementId());
            }

            rewardedAd.OnAdLoaded += (sender, args) =>
            {
                isLoaded = true;
            };
            // A load failure schedules another load after WaitTime, on the next placement.
            rewardedAd.OnAdFailedToLoad += (sender, args) =>
            {
                Debugger.Log("AdmobAds rewarded ad failed to load with error: " + args.Message);
                isReload = true;
                MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
            };
            rewardedAd.OnAdFailedToShow += (sender, args) =>
            {
                Debugger.Log("AdmobAds rewarded ad failed to show: " + args.Message);
                HandleShowResult(AdResult.AD_FAILED);
            };
            rewardedAd.OnAdClosed += (sender, args) =>
            {
                Debugger.Log("AdmobAds rewarded ad closed.");
                HandleShowResult(AdResult.AD_SUCCESS);
            };

            rewardedAd.LoadAd(new AdRequest.Builder().Build());
        }

        /// <summary>
        /// Waits, replaces the ad with a new one, then charges one play to the placement now
        /// current and refills quotas once all are used.
        /// </summary>
        IEnumerator ReloadAd()
        {
            yield return new WaitForSeconds(WaitTime);
            rewardedAd.Destroy();
            Init();
            ReducePlayCount();
            CheckResetPlayCount();
        }

        /// <summary>
        /// Any id other than the current placement is reported as loading elsewhere.
        /// </summary>
        public override AdResultReason CanShow(string placesmentId)
        {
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
            rewardedAd.Show();
            // Cleared at once so the same loaded ad is not offered twice.
            isLoaded = false;
            mResult = result;
            ShowPlaces = places;
        }

        /// <summary>
        /// Reports once per show, then schedules the reload.
        /// </summary>
        private void HandleShowResult(AdResult result)
        {
            if (mResult != null)
            {
                mResult.Invoke(result, GetName(), GetCurrentPlacementId(), ShowPlaces);
                mResult = null;

                MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
            }
        }
    }
}
