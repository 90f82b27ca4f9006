/*
 * Chooses and plays rewarded videos across several ad sources, in the order of the placement
 * configs. Init builds an AdsConfig from JSON, then initializes every source and registers the
 * GameObject with it. IsCanShow polls at most once per second and caches the first ready source in
 * mCurrentId. ShowAd walks the placements, plays the first one that is both ready and within its
 * cap, and falls back to a second pass that ignores the caps. The source's result returns through
 * HandleAdResult to the caller's SendResult exactly once, and mFailedreason keeps the latest
 * refusal reason for each placement.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Jalsarix.Mediation
{
    public class RewardAdsManager
    {
        private List<AdBase> rewardAdList;
        private List<PlacementConfig> mAdConfig;
        public delegate void SendResult(AdResult result, string name, string placementId, string Places);
        private SendResult mSender;
        private bool isBGMChanged = false;
        private string mCurPlacementId = string.Empty;
        /// <summary>
        /// Holds the source that the last poll found ready. INVAILD_ID means no source is known,
        /// which makes the next IsCanShow poll again.
        /// </summary>
        private AdId mCurrentId;
        private AdsConfig mConfig;
        /// <summary>
        /// Placements shown so far in this run. This list is consulted only while still inside the
        /// queue reset time, where each placement may play once.
        /// </summary>
        private List<string> mShowPlacements;
        private bool hasShow = true;
        private float queryTime = 0;
        private const float QUERY_TIME_INTNERVAL = 1f;
        private Dictionary<string, AdResultReason> mFailedreason = null;
        public void Init(GameObject go, string json)
        {
            mConfig = new AdsConfig(json);
            rewardAdList = mConfig.GetList();
            mAdConfig = mConfig.GetPlaceMentConfigs();
            mShowPlacements = new List<string>();
            this.mFailedreason = new Dictionary<string, AdResultReason>();
            for (int i = 0; i < rewardAdList.Count; i++)
            {
                rewardAdList[i].Init();
                rewardAdList[i].RegisterGameobject(go);
            }
        }
        private void PrintList()
        {
        }
        public void SortList()
        {
        }

        /// <summary>
        /// A cached ready source returns true without asking that source again. Polls are
        /// throttled: for example, after a poll at 10.2 s, a call at 10.8 s returns false without
        /// querying, because 0.6 is less than the 1 s interval.
        /// </summary>
        public bool IsCanShow()
        {
            if (this.mCurrentId != AdId.INVAILD_ID)
            {
                return true;
            }
            if ((Time.time - queryTime) < QUERY_TIME_INTNERVAL)
            {
                return false;
            }
            this.queryTime = Time.time;
            bool hasVideo = queryAdStatus(true);
            if (!hasVideo)
            {
                this.hasShow = false;
                this.mCurrentId = AdId.INVAILD_ID;
            }
            return hasVideo;
        }

        /// <summary>
        /// 重置 播放队列在重置时间之内
        /// </summary>
        /// <returns>true 在重置之内</returns>
        private bool isInQueueResetTime()
        {
            // True while Time.time (seconds since startup) is still below QueueResetInterval. For
            // example, with an interval of 300, this returns true at 120 s and false at 301 s.
            return Time.time - mConfig.QueueResetInterval < 0;
        }

        /// <summary>
        /// Inside the reset window, a placement is ready until it has been shown once, and after
        /// that it reports eNocap_inTime. After the window, a placement is ready while its
        /// remaining count in the config is above zero, and otherwise it reports eNocap_incap.
        /// </summary>
        private AdResultReason HasShowChange(string placements)
        {
            if (isInQueueResetTime())
            {
                if (mShowPlacements.Contains(placements))
                {
                    return AdResultReason.eNocap_inTime;
                }
                return AdResultReason.eReady;
            }
            else
            {
                if (mConfig.GetPlaceMentCount(placements) > 0)
                {
                    return AdResultReason.eReady;
                }
                else
                {
                    return AdResultReason.eNocap_incap;
                }
            }
        }

        private bool queryAdStatus(bool force)
        {
            int index = 0;
            // The outer loop follows config order, so it sets priority. The first placement whose
            // source matches by name, passes the cap check and reports eReady is the one selected.
            foreach (PlacementConfig config in mAdConfig)
            {
                index++;
                foreach (AdBase ad in rewardAdList)
                {
                    if (config.Name == ad.GetName())
                    {
                        AdResultReason reason = HasShowChange(config.PlacementId);
                        if (reason == AdResultReason.eReady)
                        {
                            AdResultReason areason = ad.CanShow(config.PlacementId);
                            if (areason == AdResultReason.eReady)
                            {
                                this.mCurrentId = ad.GetId();
                                this.mCurPlacementId = config.PlacementId;
                                Debugger.Log("ymym ad ready  : " + config.PlacementId);
                                return true;
                            }
                            else
                            {
                                // Only the latest reason is kept for each placement; each new
                                // refusal overwrites the previous one.
                                this.mFailedreason[config.PlacementId] = areason;
                            }
                        }
                        else
                        {
                            this.mFailedreason[config.PlacementId] = reason;
                        }
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// The first pass honours the caps. The forced second pass skips HasShowChange but still
        /// needs the source to report eReady. mCurrentId is cleared afterwards in every case, so
        /// the next IsCanShow polls again.
        /// </summary>
        public void ShowAd(SendResult sender, string places)
        {
            hasShow = true;
            bool hasVideo = IsPlayed(sender, places) || IsPlayed(sender, places, true);
            mCurrentId = AdId.INVAILD_ID;
        }
        /// <param name="force">重播上一个reward Video</param>
        private bool IsPlayed(SendResult sender, string places, bool force = false)
        {
            for (int index = 0, count = mAdConfig.Count; index < count; index++)
            {
                for (int i = 0, j = rewardAdList.Count; i < j; i++)
                {
                    if (mAdConfig[index].Name == rewardAdList[i].GetName())
                    {
                        AdResultReason reason = HasShowChange(mAdConfig[index].PlacementId);
                        if (force || reason == AdResultReason.eReady)
                        {
                            AdResultReason aresult = rewardAdList[i].CanShow(mAdConfig[index].PlacementId);
                            if (aresult == AdResultReason.eReady)
                            {
                                // The caller's callback is kept here, and the source receives
                                // HandleAdResult in its place, so results pass back through this
                                // class.
                                mSender = sender;
                                if (!mShowPlacements.Contains(mAdConfig[index].PlacementId))
                                {
                                    mShowPlacements.Add(mAdConfig[index].PlacementId);
                                }
                                // Both the source's play count and the placement's remaining count
                                // are reduced before the show starts, so a show that then fails
                                // still uses up one play.
                                rewardAdList[i].ReducePlayCount();
                                mConfig.ReducePlaceMentCount(mAdConfig[index].PlacementId);
                                Debugger.Log("ymym ad show  : " + rewardAdList[i].GetName() + "    " + mAdConfig[index].PlacementId);
                                rewardAdList[i].ShowAds(HandleAdResult, places);
                                MonoSingleton<AdMediationManager>.Instance.OnVideoShow(rewardAdList[i], places);
                                FacebookLogger.WatchVideo(rewardAdList[i].GetName());
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        ///Send the result of the Ads
        void HandleAdResult(AdResult pResult,string name,string placementId,string places)
        {
            if (mSender != null)
            {
                mSender(pResult,name,placementId,places);
                mSender = null;
            }
            // Cleared on every result, even when no sender is waiting.
            mCurrentId = AdId.INVAILD_ID;
        }

        public void SendMsg(string msg)
        {
            for (int i = 0; i < rewardAdList.Count; i++)
            {
                rewardAdList[i].HandleMsg(msg);
            }
        }

        /// <summary>
        /// Resets the remaining count of every placement whose source name equals the given name.
        /// </summary>
        public void ResetPlayCount(string name)
        {
            foreach (var item in mAdConfig)
            {
                if (item.Name == name)
                {
                    mConfig.ResetPlaceMentCount(item.PlacementId);
                }
            }
        }
    }
}
