// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a rewarded ad and an interstitial
// that load and play at once. Their events come on a later frame, none after Destroy.
using System;
using AdSdk;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Stand-in only: the switch a test sets to make the next load, of either kind, fail.
    /// </summary>
    public static class MobileAds
    {
        public static bool FailNextLoad;

        internal static bool TakeFailure()
        {
            bool fail = FailNextLoad;
            FailNextLoad = false;
            return fail;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardedAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string adUnitId;
        private readonly AdLifecycle ad = new AdLifecycle(() => true);

        public RewardedAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            ad.Load(MobileAds.TakeFailure(), () => OnAdLoaded?.Invoke(this, EventArgs.Empty), () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill for ad unit " + adUnitId }));
        }

        /// <summary>
        /// Plays the loaded ad to its end and closes it; without one, the show fails.
        /// </summary>
        public void Show()
        {
            ad.Show(() => OnAdClosed?.Invoke(this, EventArgs.Empty), () => OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs { Message = "No ad loaded for ad unit " + adUnitId }));
        }

        public void Destroy()
        {
            ad.Destroy();
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string adUnitId;
        private readonly AdLifecycle ad = new AdLifecycle(() => true);

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            ad.Load(MobileAds.TakeFailure(), () => OnAdLoaded?.Invoke(this, EventArgs.Empty), () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill for ad unit " + adUnitId }));
        }

        /// <summary>
        /// Plays the loaded ad to its end and closes it; without a loaded ad nothing is shown.
        /// </summary>
        public void Show()
        {
            ad.Show(() => OnAdClosed?.Invoke(this, EventArgs.Empty), () => { });
        }

        public void Destroy()
        {
            ad.Destroy();
        }
    }
}
