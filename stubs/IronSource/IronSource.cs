// Stand-in for the ironSource SDK (IronSource, IronSourceEvents, IronSourcePlacement,
// IronSourceError): the rewarded video only. One ad is loaded at a time: on init and again after
// each show. Events come on a later frame, only while an IronSourceEvents component lives.
using System;
using UnityEngine;

public class IronSource
{
    /// <summary>
    /// Stand-in only: the switch a test sets to make the next load fail.
    /// </summary>
    public static bool FailNextLoad;

    private static readonly IronSource agent = new IronSource();
    private bool available;

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey)
    {
        Load();
    }

    /// <summary>
    /// The stand-in's ads are not personalised, so consent changes nothing.
    /// </summary>
    public void setConsent(bool consent)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return available;
    }

    /// <summary>
    /// Plays the loaded ad to its end (rewarded, then ended) and loads the next; without a loaded
    /// ad the show fails.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        bool shown = available;
        available = false;
        IronSourceEvents.Deliver(() =>
        {
            if (shown)
            {
                IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement(placementName, 1));
                IronSourceEvents.RewardedVideoAdEnded();
            }
            else
            {
                IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(1, "No ad loaded for placement " + placementName));
            }
        });
        Load();
    }

    private void Load()
    {
        bool fail = FailNextLoad;
        FailNextLoad = false;
        Engine.Post(() => available = !fail);
    }
}

/// <summary>
/// The component the SDK's events arrive through; the adapter subscribes to its static events.
/// </summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    internal static void Deliver(Action raise)
    {
        Engine.Post(() =>
        {
            if (FindObjectOfType<IronSourceEvents>() != null)
            {
                raise();
            }
        });
    }

    internal static void RewardedVideoAdEnded()
    {
        onRewardedVideoAdEndedEvent?.Invoke();
    }

    internal static void RewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    internal static void RewardedVideoAdShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }
}

/// <summary>
/// The placement a reward was earned on; the reward is named after it.
/// </summary>
public class IronSourcePlacement
{
    private readonly string rewardName;
    private readonly int rewardAmount;

    public IronSourcePlacement(string rewardName, int rewardAmount)
    {
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName()
    {
        return rewardName;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}
