/*
 * Parses a JSON mediation config into ordered placement entries and the ad network objects that
 * serve them, and keeps a per-placement play count that survives restarts. The constructor runs
 * sortList once. sortList reads the interval settings, restores or clears the saved counts, and
 * builds one PlacementConfig per placement entry. It then hands each network its app id, wait
 * times and its own placements. The counts dictionary is shared with ReducePlaceMentCount, which
 * writes it back to the player prefs as JSON after every decrement, so sortList can restore it on
 * the next load.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsarix.Mediation;

public class AdsConfig {
    private List<AdBase> mAdsList;
    private List<PlacementConfig> mAdConfig;
    /// <summary>
    /// Remaining plays keyed by placement id. It is seeded from each entry's third field, restored
    /// from the VideoCapTime pref, and decremented by ReducePlaceMentCount.
    /// </summary>
    private Dictionary<string, int> mPlacementCount;
    private int mQueueResetInerval;
    private int mCapResetInerval;
	/// <summary>
	/// Highest order value. Entry i in the global list gets 30 - i, so earlier entries rank higher.
	/// </summary>
	private static int DEFAULT_ORDER = 30;

	public class SdkConfig {
		public string Name {
			get;
			set;
		}

		public string AppId {
			get;
			set;
		}
	}

    public class placement_config {
        public string[] global;
    }

    public AdsConfig(string json) {
        mAdsList = new List<AdBase>();
        mAdConfig = new List<PlacementConfig>();
        mPlacementCount = new Dictionary<string, int>();
        sortList(json);
    }

    public int QueueResetInterval {
        get {
            // Converts the stored value by multiplying by 60. A queue_reset_interval of 5 yields
            // 300.
            return mQueueResetInerval * 60;
        }
    }

    public int CapResetInterval {
        get {
            // Already multiplied by 3600 in sortList, so this is the raw config value times 3600
            // (24 becomes 86400). It is 0 when the key is absent.
            return mCapResetInerval;
        }
    }

    /// <summary>
    /// Unknown placement ids report 1 rather than 0.
    /// </summary>
    public int GetPlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            return mPlacementCount[placementId];
        }

        return 1;
    }

    public void ReducePlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            int count = mPlacementCount[placementId];
            count--;
            mPlacementCount[placementId] = count;
            // Persists the whole dictionary after each decrement, so sortList can restore it while
            // the cap window is still open.
            Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.VideoCapTime = JsonMapper.ToJson(mPlacementCount);
        }
    }

    public List<AdBase> GetList() {
        return mAdsList;
    }

    public List<PlacementConfig> GetPlaceMentConfigs() {
        return mAdConfig;
    }

    /// <summary>
    /// Empties the placement list and every known ad's placement list, but keeps the ads
    /// themselves, so a rebuild does not duplicate entries in mConfig.
    /// </summary>
    private void clearData() {
        mAdConfig.Clear();
        foreach (AdBase ad in mAdsList) {
            ad.mConfig.Clear();
        }
    }

    public List<PlacementConfig> sortList(string fromJson) {
        int loadInterval = 10;
        int overInterval = 120;

        try {
            // A null or empty string skips all parsing and leaves the lists empty. The sort at the
            // end still runs.
            if (fromJson != null && fromJson != string.Empty) {
                JsonData jsonData = JsonMapper.ToObject(fromJson);
                placement_config pc = null;
				// A missing or malformed placement_config is swallowed here and leaves pc null.
				// Everything after that still runs inside the outer try.
				try {
					pc = JsonMapper.ToObject<placement_config> (jsonData ["placement_config"].ToJson ());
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

                string capTimerStr = Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.VideoResetTime;
                long capTime = 0;

                if (capTimerStr != null && capTimerStr != string.Empty) {
                    capTime = ConvertUtil.Str2Long(capTimerStr);
                }

                // Starts a new cap window when more than CapResetInterval seconds have passed
                // since the saved reset time. With no saved time, capTime is 0. When the window
                // lapses, the counts are dropped and the current time is stored as the new start.
                // Otherwise the saved counts replace the dictionary.
                if ((Jalsarix.Mediation.TimeUtils.GetCurrentUTSeconds() - capTime) > mCapResetInerval) {
                    mPlacementCount.Clear();
                    Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.VideoCapTime = string.Empty;
                    Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.VideoResetTime = Jalsarix.Mediation.TimeUtils.GetCurrentUTSeconds().ToString();
                } else {
                    string cappingStr = Jalsarix.Mediation.MonoSingleton<AdMediationManager>.Instance.playerPrefs.VideoCapTime;

                    if (cappingStr != null && cappingStr != string.Empty) {
                        mPlacementCount = JsonMapper.ToObject<Dictionary<string, int>>(cappingStr);
                    }
                }

                clearData();

                // Each entry has the form name#placementId#count. For example, X#p1#3 gives Name
                // X, PlacementId p1 and Count 3. Entries with fewer than three parts are skipped,
                // but i still advances, so later entries keep their position-based order.
                for (int i = 0, count = pc.global.Length; i < count; ++i) {
                    string p = pc.global[i];
                    string[] pId = p.Split(new char[] { '#', });
                    if (pId.Length < 3) {
                        continue;
                    }

                    PlacementConfig pCon = new PlacementConfig();
                    pCon.Name = pId[0];
                    pCon.PlacementId = pId[1];
                    pCon.Count = ConvertUtil.Str2Int(pId[2]);
                    

                    // A restored count wins over the configured count, so plays already used in
                    // this window are not refilled.
                    if (!mPlacementCount.ContainsKey(pCon.PlacementId)) {
                        mPlacementCount[pCon.PlacementId] = pCon.Count;
                    }

                    pCon.PlayCount = mPlacementCount[pCon.PlacementId];
                    pCon.Order = DEFAULT_ORDER - i;
                    mAdConfig.Add(pCon);

					AdBase adBase = AdsFactory.GetAdByName (pCon.Name);
					// A network named by several entries is added to the list only once.
					if (adBase != null && !mAdsList.Contains(adBase)) {
                        Jalsarix.Mediation.Debugger.Log("ad getGame : " + adBase.GetName());
                        mAdsList.Add (adBase);
					}
                }

                // Sorts descending by Order, which puts placements back in list order: 30, 29, 28.
                mAdConfig.Sort((PlacementConfig a, PlacementConfig b) => {
                    return b.Order - a.Order;
                });

                foreach (AdBase adBase in mAdsList) {
                    // The app id comes from sdk_config.<network name>.app_id and is set only when
                    // both keys exist.
                    if (JsonDataContainsKey(jsonData, "sdk_config") && JsonDataContainsKey(jsonData["sdk_config"], adBase.GetName())) {
                        adBase.AdsId = jsonData["sdk_config"][adBase.GetName()]["app_id"].ToString();
                    }
                    
                    adBase.NextWaitTime = overInterval;
					adBase.QueueWaitTime = loadInterval;
                    // Attaches every placement with this network's name, in descending order.
                    // Because the loop walks the sorted list, the network's Order ends up as the
                    // lowest order among its placements.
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
            Jalsarix.Mediation.Debugger.Log(e.Message);
        }

        mAdConfig.Sort((PlacementConfig a, PlacementConfig b) => {
            return b.Order - a.Order;
        });

        return mAdConfig;
    }

    /// <summary>
    /// Returns true only when data is a JSON object that holds the key. Null input and arrays or
    /// scalars give false, so callers can index without a KeyNotFound exception.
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

    public void ResetPlaceMentCount(string placementId) {
        if (mPlacementCount.ContainsKey(placementId)) {
            // Sets an existing placement's count to 2. Unknown ids are left alone, and nothing is
            // written to the player prefs here.
            mPlacementCount[placementId] = 2;
        }
    }
}
