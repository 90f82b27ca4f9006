/*
 * Rewarded video adapter for the Audience Network SDK. Init builds an ad for the chosen placement,
 * registers it on the mediation manager's object, wires the callbacks and starts loading. A load
 * error sets isReload and schedules ReloadAd, which waits WaitTime seconds, disposes the ad,
 * re-runs Init on the next placement in round-robin order, then spends a play and refills counts
 * when all are used up. After a show, the close or fail callback reports the result once through
 * the stored delegate and schedules the same reload.
 */
using System.Collections;
using AudienceNetwork;
using UnityEngine;

namespace Jalsarix.Mediation
{
    public class FacebookAds : AdBase
    {
        private const string mPlacementId = "YOUR_FACEBOOK_PLACEMENT_ID";
        RewardedVideoAd rewardedVideoAd;
        HandleResult mResult;
        bool isLoaded;
        bool isReload;

        bool isFirst;
        public FacebookAds()
        {
            // New instances start disabled.
            Enable = false;


        }

        public override AdId GetId()
        {
            return AdId.FACEBOOK_ADS;
        }

        public override string GetName()
        {
            return "FACEBOOK";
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
            

                // After a load error, move on to the next placement; otherwise keep a placement
                // that still has plays.
                if (isReload)
            {
                rewardedVideoAd = new RewardedVideoAd(GetNextPlacementId());
                isReload = false;
            }
            else
            {
                rewardedVideoAd = new RewardedVideoAd(SwitchPlacementId());
            }
                rewardedVideoAd.Register(MonoSingleton<AdMediationManager>.Instance.gameObject);

                rewardedVideoAd.RewardedVideoAdDidLoad = delegate
                {
                    
                    isLoaded = true;
                };
                rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate(string error)
                {

                    Debugger.Log("FacebookAds RewardedVideo ad failed to load with error: " + error);
                    isReload = true;
                    MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());
                };
                rewardedVideoAd.RewardedVideoAdDidFail = () =>
                {

                Debugger.Log("FacebookAds RewardedVideoAdDidFail.");
                HandleShowResult(AdResult.AD_FAILED);

                };
            rewardedVideoAd.RewardedVideoAdDidClose = () =>
                {
                Debugger.Log("FacebookAds RewardedVideoAdDidClose.");
                    HandleShowResult(AdResult.AD_SUCCESS);

                };


                rewardedVideoAd.LoadAd();
   

        }


        IEnumerator ReloadAd()
        {
            yield return new WaitForSeconds(WaitTime);
            // The previous ad is disposed before Init replaces the field with a new one.
            rewardedVideoAd.Dispose();
            Init();
            // Runs after Init has already chosen the new placement, so the decrement applies to
            // that id.
            ReducePlayCount();
            CheckResetPlayCount();
        }


        /// <summary>
        /// Checks the can show.
        /// </summary>
        /// <returns><c>true</c>, if can show was checked, <c>false</c> otherwise.</returns>
        /// <param name="placesmentId">Placesment identifier.</param>
        public override AdResultReason CanShow(string placesmentId)
        {
            // A request for any placement other than the current one is answered as busy with
            // another.
            if (placesmentId != GetCurrentPlacementId())
            {

                return AdResultReason.eIsloading_Other;
            }


            if (isLoaded)
            {
                return AdResultReason.eReady;
            }
            else
            {
                return AdResultReason.eIsloading;
            }

        }

        public override void ShowAds(HandleResult result, string places)
        {
            rewardedVideoAd.Show();
            // Cleared right away, so CanShow reports loading until the next successful load.
            isLoaded = false;
            mResult = result;
            ShowPlaces = places;
        }

        private void HandleShowResult(AdResult result)
        {
            if (mResult != null)
            {
                mResult.Invoke(result, GetName(), GetCurrentPlacementId(), ShowPlaces);
                // Clearing the delegate makes a later callback from the same show a no-op,
                // including the reload scheduling.
                mResult = null;

                MonoSingleton<AdMediationManager>.Instance.StartCoroutine(ReloadAd());

            }
        }







    }


}
