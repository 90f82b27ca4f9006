/*
 * Base class for a single ad network adapter, with rotation over a list of placements that each
 * carry a play budget. Subclasses supply the network name, default ids, loading and showing; this
 * class decides which placement id is current. The rotation methods read and rewrite the shared
 * PlacesmentId and mConfig, and GetNextPlacementId also sets a flag that the next WaitTime read
 * consumes. A typical reload cycle picks a placement with SwitchPlacementId or GetNextPlacementId,
 * then calls ReducePlayCount and CheckResetPlayCount.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalsarix.Mediation;


public abstract class AdBase
{
    public delegate void HandleResult(AdResult result, string name, string placementId, string places);

    public AdBase()
    {
        // PlacesmentId starts as string.Empty, which the placement getters below compare against
        // exactly to pick the first configured entry on first use.
        mOrder = 1;
        mConfig = new List<PlacementConfig>();
        PlacesmentId = string.Empty;
    }
	

    public int QueueWaitTime
    {
        get;
        set;}

    public int NextWaitTime
    {
        get;
        set;}

    private int mOrder;
    protected bool _isDebug;
    private const int MIN_TIME = 10;

    public bool IsDebug
    {
        set
        {
            _isDebug = value;
        }
    }

    /// <summary>
    /// Set when GetNextPlacementId wraps past the last placement, and cleared by the next WaitTime
    /// read.
    /// </summary>
    private bool isOvered;
    /// <summary>
    /// Seconds to wait before a reload, never below MIN_TIME: NextWaitTime 5 after a wrap gives 10,
    /// and QueueWaitTime 30 otherwise gives 30.
    /// </summary>
    public int WaitTime
    {
        get
        {
            if (isOvered)
            {
                isOvered = false;
                return NextWaitTime >= MIN_TIME ? NextWaitTime : MIN_TIME;

            }

            return QueueWaitTime >= MIN_TIME ? QueueWaitTime : MIN_TIME;
        }
    }
    
    /// <summary>
    /// Refills every placement with two plays, then tells the mediation manager to reset counts for
    /// this adapter's name.
    /// </summary>
    public void ResetPlayCount()
    {
        foreach (PlacementConfig model in mConfig)
        {
            model.PlayCount = 2;
        }

        MonoSingleton<AdMediationManager>.Instance.ResetPlayCount(GetName());
    }
	
    public string GetCurrentAdsId()
    {
        if (string.IsNullOrEmpty(AdsId)) //空使用默认值
        {
            return GetDefaultAds();
        }
        else
        {

            return AdsId;
        }
    }

    public string GetCurrentPlacementId()
    {


        // Lazily selects the first configured placement; a null PlacesmentId skips this and falls
        // through to the default id.
        if (mConfig != null && mConfig.Count > 0 && PlacesmentId == string.Empty) //空使用PlacementId数组第一个
        {
            PlacesmentId = mConfig[0].PlacementId;
        }

        if (string.IsNullOrEmpty(PlacesmentId))
        {
            return GetDefaultPlacementId();
            
        }
        else
        {

            return PlacesmentId;
        }

    }



    /// <summary>
    /// Keeps the current placement while it still has plays left, otherwise moves to the first
    /// entry with PlayCount above zero. With A at 0 plays and B at 2, current A switches to B. If
    /// no entry has plays left, the exhausted id stays current.
    /// </summary>
    public string SwitchPlacementId()
    {
        int playCount = 0;
        if (mConfig != null)
        {

            if (PlacesmentId == string.Empty)
            {
                if (mConfig.Count > 0)
                {
                    PlacesmentId = mConfig[0].PlacementId;
                }
                else
                {
                    PlacesmentId = GetDefaultPlacementId(); 
                    return PlacesmentId;
                }
            }


            bool isExist = false;
            foreach (PlacementConfig model in mConfig)
            {
                if (model.PlacementId == PlacesmentId && model.PlayCount > 0)
                {
                    isExist = true;
                    playCount = model.PlayCount;
                    break;
                }
            }

            if (!isExist)
            {
                foreach (PlacementConfig model in mConfig)
                {
                    if (model.PlayCount > 0)
                    {
                        PlacesmentId = model.PlacementId;
                        playCount = model.PlayCount;
                        break;
                    }
                }
            }

            // Only reached when the chosen entry's own id is null or empty.
            if (string.IsNullOrEmpty(PlacesmentId))
            {
                PlacesmentId = mConfig[0].PlacementId;

            }
        }

        if (string.IsNullOrEmpty(PlacesmentId))
        {
            return GetDefaultPlacementId();
            
        }
        else
        {

            return PlacesmentId;
        }
    }

    /// <summary>
    /// Steps round-robin to the entry after the current one. With [A,B,C] and C current, i becomes
    /// 3, wraps to 0, A is chosen and isOvered is set. An id not found in the list leaves i at
    /// Count, so it also wraps to the first entry. With mConfig null the id is returned unchanged.
    /// </summary>
    public string GetNextPlacementId()
    {
        if (mConfig != null)
        {
            if (PlacesmentId == string.Empty || mConfig.Count == 0)
            {
                if (mConfig.Count > 0)
                {
                    PlacesmentId = mConfig[0].PlacementId;
                }
                else
                {
                    PlacesmentId = GetDefaultPlacementId(); 
                    return PlacesmentId;
                }
            }

            int i = 0;
            foreach (PlacementConfig model in mConfig)
            {
                if (PlacesmentId == model.PlacementId)
                {
                    break;
                }
                i++;
            }



            i++;
            if (i >= mConfig.Count)
            {
                i = 0;
                isOvered = true;
            }
            PlacesmentId = mConfig[i].PlacementId;
        }

        return PlacesmentId;
    }

    public void ReducePlayCount()
    {
        if (mConfig != null)
        {
            foreach (PlacementConfig model in mConfig)
            {
                if (PlacesmentId == model.PlacementId)
                {
                    // Only the first entry with a matching id is decremented, and counts can go
                    // below zero.
                    model.PlayCount--;
                    break;
                }


            }
        }
    }

    /// <summary>
    /// Refills all play counts once none is positive; an empty list also counts as exhausted and
    /// triggers the reset.
    /// </summary>
    public void CheckResetPlayCount()
    {
        if (mConfig != null)
        {
            bool isReset = true;
            foreach (PlacementConfig model in mConfig)
            {
                if (model.PlayCount > 0)
                {
                    isReset = false;
                    break;
                }

            }

            if (isReset)
            {
                ResetPlayCount();

            }
        }
    }

    private bool mEnable = true;

    public bool Enable
    {
        get
        {
            return mEnable;
        }
        set
        {
            mEnable = value;
        }
    }
    public string AdsId
    {
        get;
        set;
    }





    //Placement ID
    public List<PlacementConfig> mConfig
    {
        get;
        set;
    }

    public string PlacesmentId
    {
        get;
        set;
    }

    public int Order
    {
        get
        {
            return mOrder;
        }
        set
        {
            mOrder = value;
        }
    }

    protected string ShowPlaces
    {
        get;
        set;
    }


	

    public abstract AdId GetId();

    public abstract string GetName();

    protected abstract string GetDefaultAds();

    protected abstract string GetDefaultPlacementId();




    public abstract void Init();

    public abstract AdResultReason CanShow(string Ids);


    public virtual void RegisterGameobject(GameObject go)
    {

    }

    public abstract void ShowAds(HandleResult mResult, string places);


    public virtual void HandleMsg(string msg)
    {

    }

}
