/*
 * Adapts the Vungle SDK as one ad source with several placements. Init builds the placement list
 * from mConfig, starts the SDK with that list and hooks the SDK events. The placements map holds
 * each placement's playable flag, which adPlayableEvent keeps up to date. CanShow and ShowAds read
 * that flag together with adInited, which onInitializeEvent sets. When an ad finishes or a
 * placement's playability changes, a LoadPlacements coroutine is queued on the main-thread
 * dispatcher to reload placements that are not playable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class VungleAds : AdBase
{
    [HideInInspector] public bool enableTestMode = true;
    const string mPlacementId = "rewardedVideo";
    private bool adInited = false;
    /// <summary>
    /// Maps each placement id to its last reported playable state. Every entry starts as false
    /// until the SDK reports otherwise.
    /// </summary>
    private Dictionary<string, bool> placements = new System.Collections.Generic.Dictionary<string, bool>();
    private List<string> placementIdList;


    public VungleAds()
    {
        Order = 8;
    }

    public override AdId GetId()
    {
        return AdId.VUNGLE;
    }

    public override string GetName()
    {
        return "VUNGLE";
    }

    public override void Init()
    {
        Vungle.init(GetCurrentAdsId(), getPlacements());
        initializeEventHandlers();
        Jalsarix.Mediation.Debugger.Log(string.Format("ymym vungle init :  {0}   {1}  ", GetCurrentAdsId(), GetCurrentPlacementId()));
    }

    /// <summary>
    /// When mConfig has entries, the map is rebuilt with every flag set to false; otherwise the
    /// existing keys are kept. Duplicate ids collapse into one key. placementIdList takes a
    /// snapshot of the keys, and LoadPlacements walks that snapshot.
    /// </summary>
    private string[] getPlacements()
    {

        if (mConfig != null && mConfig.Count > 0)
        {
            placements.Clear();
            foreach (PlacementConfig item in mConfig)
            {
                placements[item.PlacementId] = false;
            }
        }
        DebugLog(" placements  count  : " + placements.Keys.Count);
        string[] keys = new string[placements.Keys.Count];
        placementIdList = new List<string>(placements.Keys);
        placements.Keys.CopyTo(keys, 0);
        DebugLog(" placements : " + (keys.Length > 0 ? keys[0] : string.Empty) + " count  : " + placements.Keys.Count);
        return keys;
    }

    protected override string GetDefaultPlacementId()
    {
        return string.Empty;
    }

    protected override string GetDefaultAds()
    {
        return string.Empty;
    }


    public override void RegisterGameobject(GameObject go)
    {
        try
        {
        }
        catch (UnityException)
        {
        }
    }

    void initializeEventHandlers()
    {

        Vungle.onAdStartedEvent += (placementID) =>
        {
            DebugLog("Ad " + placementID + " is starting!  Pause your game  animation or sound here.");
        };

        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            DebugLog("Ad finished - placementID " + placementID + ", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);
            // Only a completed view counts as success. Any other finish reports AD_CANCEL with the
            // placement id from the SDK, and the callback is cleared on both paths.
            if (args.IsCompletedView)
            {
                handleSuccess(placementID);
            }
            else if (mResult != null)
            {
                mResult(AdResult.AD_CANCEL, GetName(), placementID, ShowPlaces);
                mResult = null;
            }
            Jalsarix.Mediation.UnityMainThreadDispatcher.Instance().Enqueue(LoadPlacements());
        };

        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            DebugLog("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
            // The playable flag is updated for any id the SDK reports, including ids that were not
            // in the initial list.
            placements[placementID] = adPlayable;
            Jalsarix.Mediation.UnityMainThreadDispatcher.Instance().Enqueue(LoadPlacements());
        };

        Vungle.onLogEvent += (log) =>
        {
            DebugLog("Log: " + log);
        };

        Vungle.onInitializeEvent += () =>
        {
            adInited = true;
            DebugLog("SDK initialized");
        };

    }

    void DebugLog(string message)
    {
        Jalsarix.Mediation.Debugger.Log("vungle : " + message);
    }

    private bool isLoaded = false;
    private int _loadCount = 0;
    /// <summary>
    /// The isLoaded flag lets only one run proceed at a time; a run that starts while another is
    /// active exits at once. Once two runs have finished, later runs load nothing. Each run waits
    /// 10 s, then loads each placement that is not playable, waiting 10 s after each load. For
    /// example, with two such placements, loads happen at 10 s and 20 s and the run ends at 30 s.
    /// </summary>
    IEnumerator LoadPlacements()
    {
        if (!isLoaded)
        {
            isLoaded = true;
            if (_loadCount < 2)
            {
                yield return new WaitForSeconds(10f);
                foreach (var item in placementIdList)
                {
                    if (!placements[item])
                    {
                        Vungle.loadAd(item);
                        yield return new WaitForSeconds(10f);
                    }
                }
            }
            _loadCount++;
            isLoaded = false;
        }
    }


    public override AdResultReason CanShow(string placesmentId)
    {
        // An unknown id and a placement that is not yet playable both return eloadFailed. The same
        // result is given before the SDK has signalled initialization.
        if (placements.ContainsKey(placesmentId))
        {
            if (adInited && placements[placesmentId])
            {
                return AdResultReason.eReady;
            }
            else
            {
                return AdResultReason.eloadFailed;
            }
        }
        else
        {
            return AdResultReason.eloadFailed;
        }
    }
    private HandleResult mResult;
    /// <summary>
    /// Plays the first placement in mConfig that is playable, which is not necessarily the id
    /// CanShow was asked about. If no placement is playable, nothing plays and no result is
    /// reported from this method.
    /// </summary>
    public override void ShowAds(HandleResult result,string places)
    {
        mResult = result;
        foreach (var item in mConfig)
        {
            if (placements.ContainsKey(item.PlacementId) && adInited && placements[item.PlacementId])
            {
                Vungle.playAd(item.PlacementId);
                break;
            }
        }
        this.ShowPlaces = places;
        CheckResetPlayCount();
    }

    /// <summary>
    /// Success is reported with the placement that actually finished, for a completed view only.
    /// </summary>
    void handleSuccess(string placesmentId)
    {
        if (mResult != null)
        {
            mResult(AdResult.AD_SUCCESS, GetName(), placesmentId, ShowPlaces);
            mResult = null;
        }
    }
}
