// Stand-in for the AppLovin SDK (AppLovin): rewarded interstitials by zone that load and play at
// once. It reports its events as text, on a later frame, with GameObject.SendMessage
// ("onAppLovinEventReceived") to the object named by SetUnityAdListener.
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    /// <summary>
    /// Stand-in only: the switch a test sets to make the next load fail.
    /// </summary>
    public static bool FailNextLoad;

    private static readonly HashSet<string> readyZones = new HashSet<string>();
    private static string listener;

    /// <summary>
    /// The stand-in's ads are not personalised, so consent changes nothing.
    /// </summary>
    public static void SetHasUserConsent(string isUserConsentSet)
    {
    }

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    /// <summary>
    /// Loads the zone's ad: "LOADEDREWARDED" once it is ready, or "LOADFAILED".
    /// </summary>
    public static void LoadRewardedInterstitial(string zoneId)
    {
        bool fail = FailNextLoad;
        FailNextLoad = false;
        Engine.Post(() =>
        {
            if (!fail)
            {
                readyZones.Add(zoneId);
            }
            Send(fail ? "LOADFAILED" : "LOADEDREWARDED");
        });
    }

    public static bool IsIncentInterstitialReady(string zoneId)
    {
        return readyZones.Contains(zoneId);
    }

    /// <summary>
    /// Plays the zone's ready ad to its end: "REWARDAPPROVED", then "HIDDENREWARDED". A zone with
    /// no ready ad shows nothing.
    /// </summary>
    public static void ShowRewardedInterstitialForZoneId(string zoneId)
    {
        if (!readyZones.Remove(zoneId))
        {
            return;
        }
        Engine.Post(() =>
        {
            Send("REWARDAPPROVED");
            Send("HIDDENREWARDED");
        });
    }

    private static void Send(string message)
    {
        GameObject target = listener != null ? GameObject.Find(listener) : null;
        if (target != null)
        {
            target.SendMessage("onAppLovinEventReceived", message);
        }
    }
}
