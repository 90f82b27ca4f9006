// Stand-in for Facebook's Audience Network SDK (AudienceNetwork): a rewarded video and an
// interstitial that load and play at once. Their events come on a later frame, only while the
// registered GameObject lives and the ad is not disposed.
using System;
using AdSdk;
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>
    /// Stand-in only: the switch a test sets to make the next LoadAd, of either kind, fail.
    /// </summary>
    public static class AudienceNetworkAds
    {
        public static bool FailNextLoad;

        internal static bool TakeFailure()
        {
            bool fail = FailNextLoad;
            FailNextLoad = false;
            return fail;
        }
    }

    public class RewardedVideoAd
    {
        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action RewardedVideoAdDidFail;
        public Action RewardedVideoAdDidClose;

        private readonly string placementId;
        private readonly AdLifecycle ad;
        private GameObject registered;

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
            ad = new AdLifecycle(() => registered != null);
        }

        public void Register(GameObject gameObject)
        {
            registered = gameObject;
        }

        public void LoadAd()
        {
            ad.Load(AudienceNetworkAds.TakeFailure(), () => RewardedVideoAdDidLoad?.Invoke(), () => RewardedVideoAdDidFailWithError?.Invoke("No fill for placement " + placementId));
        }

        /// <summary>
        /// Plays the loaded ad to its end and closes it; without one, the show fails.
        /// </summary>
        public void Show()
        {
            ad.Show(() => RewardedVideoAdDidClose?.Invoke(), () => RewardedVideoAdDidFail?.Invoke());
        }

        public void Dispose()
        {
            ad.Destroy();
        }
    }

    public class InterstitialAd
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;
        public Action InterstitialAdDidClose;

        private readonly string placementId;
        private readonly AdLifecycle ad;
        private GameObject registered;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
            ad = new AdLifecycle(() => registered != null);
        }

        public void Register(GameObject gameObject)
        {
            registered = gameObject;
        }

        public void LoadAd()
        {
            ad.Load(AudienceNetworkAds.TakeFailure(), () => InterstitialAdDidLoad?.Invoke(), () => InterstitialAdDidFailWithError?.Invoke("No fill for placement " + placementId));
        }

        /// <summary>
        /// Logs the impression of the loaded ad, plays it to its end and closes it; without a
        /// loaded ad nothing is shown.
        /// </summary>
        public void Show()
        {
            ad.Show(() =>
            {
                InterstitialAdWillLogImpression?.Invoke();
                InterstitialAdDidClose?.Invoke();
            }, () => { });
        }

        public void Dispose()
        {
            ad.Destroy();
        }
    }
}
