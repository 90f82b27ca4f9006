/*
 * Builds the interstitial mediation setup from JSON in the same way as the rewarded config, but
 * keeps its counts in separate player-pref keys. The constructor calls SortList once. SortList
 * reads the intervals and opens or resumes the cap window through InterResetTime and InterCapTime.
 * It then creates placements from placement_config.global and assigns app ids, wait times and
 * placements to each network. ReducePlaceMentCount shares the counts dictionary and saves it as
 * JSON after each change, which a later SortList restores if the window has not expired.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

public class InterstitialAdConfig {
    /// <summary>
    /// Top order value. Entry i gets 5 - i, so the sixth entry gets 0 and later ones go negative.
    /// They still sort after earlier entries.
    /// </summary>
    private const int DEFAULT_ORDER = 5;
    private const string SDK_CONFIG = "sdk_config";
    private const string PLACEMENT_CONFIG = "placement_config";
    private const string APP_ID = "app_id";

    private List<AdBase> mAdsList;
    private List<PlacementConfig> mAdConfig;

    public class placement_config {
        public string[] global;
    }

    private int mQueueResetInerval;
    private int mCapResetInerval;
    /// <summary>
    /// Plays left per placement id, restored from InterCapTime when the cap window is still open.
    /// </summary>
    private Dictionary<string, int> mPlacementCount;

    public InterstitialAdConfig(string json) {
        mAdConfig = new List<PlacementConfig>();
        mAdsList = new List<AdBase>();
        mPlacementCount = new Dictionary<string, int>();
        SortList(json);
    }

    public int QueueResetInterval {
        get {
            // Returns the configured value times 60, so 2 gives 120.
            return mQueueResetInerval * 60;
        }
    }

    public int CapResetInterval {
        get {
            // Holds cap_reset_interval already multiplied by 3600 (12 becomes 43200), or 0 when
            // absent.
            return mCapResetInerval;
        }
    }

    public List<PlacementConfig> GetPlaceMentConfigs() {
        return mAdConfig;
    }

    public int GetPlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            return mPlacementCount[placementId];
        }

        // Placements the dictionary does not know report 1.
        return 1;
    }

    public void ReducePlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            int count = mPlacementCount[placementId];
            count--;
            mPlacementCount[placementId] = count;
            // Saving after every decrement lets a restart within the window resume from the
            // reduced counts.
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.InterCapTime = JsonMapper.ToJson(mPlacementCount);
        }
    }

    public void ResetPlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            // Writes 2 for a known placement only, and does not persist the change.
            mPlacementCount[placementId] = 2;
        }
    }

    /// <summary>
    /// Empties per-network placement lists but keeps the networks in mAdsList, so re-adding
    /// placements does not duplicate them.
    /// </summary>
    private void clearData() {
        mAdConfig.Clear();
        foreach (AdBase ad in mAdsList) {
            ad.mConfig.Clear();
        }
    }

    public List<AdBase> GetList() {
        return mAdsList;
    }

    private List<PlacementConfig> SortList(string fromJson) {
        int loadInterval = 10;
        int overInterval = 120;

        try {
            if (fromJson != null && fromJson != string.Empty) {
                JsonData jsonData = JsonMapper.ToObject(fromJson);
                placement_config pc = null;

                try {
                    // A parse failure leaves pc null. Any exception it causes later is caught by
                    // the outer handler, and the final sort still runs.
                    pc = JsonMapper.ToObject<placement_config>(jsonData[PLACEMENT_CONFIG].ToJson());
                } catch (Exception) {
                }

                if (JsonDataContainsKey(jsonData, "queue_reset_interval")) {
                    mQueueResetInerval = (int)jsonData["queue_reset_interval"];
                }

                if (JsonDataContainsKey(jsonData, "cap_reset_interval")) {
                    mCapResetInerval = (int)jsonData["cap_reset_interval"];
                    mCapResetInerval = mCapResetInerval * 60 * 60;
                }

                if (JsonDataContainsKey(jsonData, "queue_load_interval")) {
                    loadInterval = (int)jsonData["queue_load_interval"];
                }

                if (JsonDataContainsKey(jsonData, "queue_over_interval")) {
                    overInterval = (int)jsonData["queue_over_interval"];
                }

                string capTimerStr = Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.InterResetTime;
                long capTime = 0;

                if (capTimerStr != null && capTimerStr != string.Empty) {
                    capTime = Jalsarix.Mediation.ConvertUtil.Str2Long(capTimerStr);
                }

                // Compares the seconds elapsed since the saved reset time with the cap interval.
                // For example, a reset saved 50000 seconds ago with a 43200 interval clears the
                // counts and restamps the current time.
                if ((Jalsarix.Mediation.TimeUtils.GetCurrentUTSeconds() - capTime) > mCapResetInerval) {
                    mPlacementCount.Clear();
                    Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.InterCapTime = string.Empty;
                    Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.InterResetTime = Jalsarix.Mediation.TimeUtils.GetCurrentUTSeconds().ToString();
                } else {
                    string cappingStr = Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.InterCapTime;

                    if (cappingStr != null && cappingStr != string.Empty) {
                        mPlacementCount = JsonMapper.ToObject<Dictionary<string, int>>(cappingStr);
                    }
                }

                clearData();

                for (int i = 0, count = pc.global.Length; i < count; ++i) {
                    string p = pc.global[i];
                    // Splits name#placementId#count. An entry such as N#p2#4 yields Name N,
                    // PlacementId p2 and Count 4, and entries with fewer than three parts are
                    // skipped.
                    string[] pId = p.Split(new char[] { '#', });
                    if (pId.Length < 3) {
                        continue;
                    }

                    PlacementConfig pCon = new PlacementConfig();
                    pCon.Name = pId[0];
                    pCon.PlacementId = pId[1];
                    pCon.Count = Jalsarix.Mediation.ConvertUtil.Str2Int(pId[2]);
                    // Seeds the count from config only for ids with no restored value.
                    if (!mPlacementCount.ContainsKey(pCon.PlacementId)) {
                        mPlacementCount[pCon.PlacementId] = pCon.Count;
                    }

                    pCon.PlayCount = mPlacementCount[pCon.PlacementId];

                    pCon.Order = DEFAULT_ORDER - i;
                    mAdConfig.Add(pCon);
                    AdBase adBase = AdsFactory.GetAdByName(pCon.Name);
                    // Each network appears once, however many placements name it.
                    if (adBase != null && !mAdsList.Contains(adBase)) {
                        mAdsList.Add(adBase);
                    }
                }

                // Descending order restores the global list order, for example 5, 4, 3.
                mAdConfig.Sort((PlacementConfig a, PlacementConfig b) => {
                    return b.Order - a.Order;
                });

                foreach (AdBase adBase in mAdsList) {
                    // The app id is read from sdk_config.<network name>.app_id only when both
                    // levels exist.
                    if (JsonDataContainsKey(jsonData, SDK_CONFIG) && JsonDataContainsKey(jsonData[SDK_CONFIG], adBase.GetName())) {
                        adBase.AdsId = jsonData[SDK_CONFIG][adBase.GetName()][APP_ID].ToString();
                    }

                    adBase.NextWaitTime = overInterval;
                    adBase.QueueWaitTime = loadInterval;
                    // The list is sorted descending, so the network's Order ends as its last,
                    // lowest-ordered placement. The network is enabled by any matching placement.
                    foreach (PlacementConfig o in mAdConfig) {
                        if (o.Name == adBase.GetName()) {
                            adBase.Order = o.Order;
                            adBase.Enable = true;
                            adBase.mConfig.Add(o);
                        }
                    }
                }
            }
        } catch (Exception e) {
            UnityEngine.Debug.Log(e.Message);
        }

        mAdConfig.Sort((PlacementConfig a, PlacementConfig b) => {
            return b.Order - a.Order;
        });

        return mAdConfig;
    }

    /// <summary>
    /// Treats null and non-object JSON as lacking the key, which guards the indexers used after it.
    /// </summary>
    private static bool JsonDataContainsKey(JsonData data, string key) {
        bool result = false;

        if (data == null) {
            return result;
        }

        if (!data.IsObject) {
            return result;
        }

        IDictionary tdictionary = data;

        if (tdictionary == null) {
            return result;
        }

        if (tdictionary.Contains(key)) {
            result = true;
        }

        return result;
    }
}
