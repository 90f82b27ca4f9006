/*
 * Picks and shows interstitial ads from several ad objects, trying placements in the order the
 * JSON config lists them. Init must run first: it builds the config, the placement list and the ad
 * list that every other method reads. IsCanShow caches the id of the first ready ad and queries
 * the ads at most once per second. ShowAd walks the same order, first honouring per-placement caps
 * and then ignoring them, and shows the first ready ad. The outcome returns through HandleAdResult
 * to the caller's callback, and the cached id is cleared after each show and each result.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Jalsarix.Mediation {
    public class InterstitialAdsManager {
        public delegate void SendResult(AdResult result, string name, string placementId, string places);
        /// <summary>
        /// Placement configs in priority order; each entry is matched to an ad by name.
        /// </summary>
        List<PlacementConfig> mAdConfig;

        /// <summary>
        /// Placements shown at least once; HasShowChange reads this during the queue-reset window.
        /// </summary>
        List<string> mShowPlacements;

        SendResult mSender;
        /// <summary>
        /// Time.time of the last real query, used to throttle IsCanShow.
        /// </summary>
        float queryTime;
        public AdId CurrentId {
            get {
                return mCurrentId;
            }
        }
        AdId mCurrentId;
        
        InterstitialAdConfig adConfig;

        /// <summary>
        /// The game object is passed to every ad, and any ads held before this call are replaced by
        /// the config's list.
        /// </summary>
        public void Init(GameObject go, string json) {
            adConfig = new InterstitialAdConfig(json);
            mAdConfig = adConfig.GetPlaceMentConfigs();
            interstitialAdList = adConfig.GetList();
            mShowPlacements = new List<string>();
            mFailedreason = new Dictionary<string, AdResultReason>();

            for(int i = 0; i < interstitialAdList.Count; ++i) {
                interstitialAdList[i].Init();
                interstitialAdList[i].RegisterGameobject(go);
            }

        }
        List<AdBase> interstitialAdList = new List<AdBase>();

        /// <summary>
        /// Last failure reason recorded for each placement id.
        /// </summary>
        Dictionary<string, AdResultReason> mFailedreason;
        string mCurPlacementId = string.Empty;
        float QUERY_TIME_INTNERVAL = 1f;
        /// <summary>
        /// A cached id answers at once. Otherwise a call within 1 second of the last query returns
        /// false without asking the ads. The query runs with force true, so placement caps do not
        /// block it.
        /// </summary>
        public bool IsCanShow() {
            if (mCurrentId != AdId.INVAILD_ID) {
                return true;
            }
            if ((Time.time - queryTime) < QUERY_TIME_INTNERVAL) {
                return false;
            }
            queryTime = Time.time;
            if (queryAdStatus(true)) {
                return true;
            }
            mCurrentId = AdId.INVAILD_ID;
            return false;
        }
        /// <summary>
        /// Returns at the first ready ad in config order and caches its id and placement. Every
        /// placement passed over on the way gets its failure reason stored.
        /// </summary>
        bool queryAdStatus(bool force) {
            int index = 0;
            foreach (var conf in mAdConfig) {
                index++;
                foreach (var ad in interstitialAdList) {
                    if (conf.Name.Equals(ad.GetName())) {
                        AdResultReason reason = HasShowChange(conf.PlacementId);
                        if (force || reason == AdResultReason.eReady) {
                            AdResultReason result = ad.CanShow(conf.PlacementId);
                            if (result == AdResultReason.eReady) {
                                mCurrentId = ad.GetId();
                                mCurPlacementId = conf.PlacementId;
                                return true;
                            } else {
                                mFailedreason[conf.PlacementId] = result;
                            }
                        } else {
                            mFailedreason[conf.PlacementId] = reason;
                        }
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// True only while Time.time is under QueueResetInterval. With an interval of 60, a call at
        /// 30 seconds gives true and one at 70 gives false.
        /// </summary>
        bool isInQueueResetTime() {
            return Time.time - adConfig.QueueResetInterval < 0;
        }
        /// <summary>
        /// Resets the count of every placement whose name matches, so several placements may be
        /// reset at once.
        /// </summary>
        public void ResetPlayCount(string name) {
            foreach (var conf in mAdConfig) {
                if (conf.Name == name) {
                    adConfig.ResetPlaceMentCount(conf.PlacementId);
                }
            }
        }
        /// <summary>
        /// Inside the reset window, a placement is ready unless it has already been shown. After
        /// the window, it is ready only while its remaining count is above zero.
        /// </summary>
        AdResultReason HasShowChange(string placements) {
            AdResultReason result;
            if (isInQueueResetTime()) {
                if (mShowPlacements.Contains(placements)) {
                    result = AdResultReason.eNocap_inTime;
                } else {
                    //如果未重置时间内没有展示过，那么可以重头开始
                    result = AdResultReason.eReady;
                }

            } else {
                if (adConfig.GetPlaceMentCount(placements) > 0) {
                    result = AdResultReason.eReady;
                } else {
                    result = AdResultReason.eNocap_incap;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a string of the form "index/y-or-n/k/count", then "-i/reason/count" for each
        /// earlier placement going back to 0. A placement with no stored reason shows "error".
        /// </summary>
        void reportAdFailReason(int _index, string name1, bool force = false) {
            if (_index >= mAdConfig.Count) {
                return;
            }
            StringBuilder stringBuilder = new StringBuilder();
            string place = mAdConfig[_index].PlacementId;
            string state = isInQueueResetTime() ? "y" : "n";
            stringBuilder.Append(string.Format("{0}/{1}/k/{2}", _index.ToString(),
            state, adConfig.GetPlaceMentCount(place)));
            for (int i = _index - 1; i >= 0; --i) {
                place = mAdConfig[i].PlacementId;
                if (mFailedreason.ContainsKey(place)) {
                    stringBuilder.Append(string.Format("-{0}/{1}/{2}", i.ToString(), mFailedreason[place], adConfig.GetPlaceMentCount(place)));
                } else {
                    stringBuilder.Append(string.Format("-{0}/{1}/{2}", i.ToString(), "error", adConfig.GetPlaceMentCount(place)));
                }
            }

        }
        /// <summary>
        /// The second pass runs only if the capped pass shows nothing. The cached id is cleared in
        /// either case, so the next IsCanShow queries again.
        /// </summary>
        public void ShowAd(SendResult sender, string places) {
            if (!IsPlayed(sender, places, false)) {
                IsPlayed(sender, places, true);
            }
            mCurrentId = AdId.INVAILD_ID;

        }
        /// <summary>
        /// Shows the first ready ad in config order. Before showing, it stores the callback,
        /// records the placement once, and lowers both the ad's play count and the placement count.
        /// </summary>
        bool IsPlayed(SendResult sender, string places, bool force = false) {
            int size = mAdConfig.Count;
            for (int i = 0; i < size; ++i) {
                int size2 = interstitialAdList.Count;
                for (int j = 0; j < size2; ++j) {
                    if (mAdConfig[i].Name == interstitialAdList[j].GetName()) {
                        AdResultReason reason = HasShowChange(mAdConfig[i].PlacementId);
                        if (force || reason == AdResultReason.eReady) {
                            AdResultReason result = interstitialAdList[j].CanShow(mAdConfig[i].PlacementId);
                            if (result == AdResultReason.eReady) {
                                mSender = sender;
                                if (!mShowPlacements.Contains(mAdConfig[i].PlacementId)) {
                                    mShowPlacements.Add(mAdConfig[i].PlacementId);
                                }
                                interstitialAdList[j].ReducePlayCount();
                                adConfig.ReducePlaceMentCount(mAdConfig[i].PlacementId);
                                interstitialAdList[j].ShowAds(HandleAdResult, places);
                                MonoSingleton<AdMediationManager>.Instance.OnInterstitialShow(interstitialAdList[j], places);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The callback is cleared after one call, so any later result for the same show is
        /// dropped.
        /// </summary>
        void HandleAdResult(AdResult pResult, string name, string placementId, string places) {
            if (mSender != null) {
                mSender(pResult, name, placementId, places);
            }
            mSender = null;
            mCurrentId = AdId.INVAILD_ID;
        }

        /// <summary>
        /// Passes the message to every ad; each ad decides whether it applies.
        /// </summary>
        public void SendMsg(string msg) {
            for (int i = 0; i < interstitialAdList.Count; ++i) {
                interstitialAdList[i].HandleMsg(msg);
            }
        }
    }
}
