// Stand-in for the Vungle SDK (Vungle, VungleManager, AdFinishedEventArgs): placements that load
// and play at once. Events come on a later frame, only while a VungleManager component lives.
using System;
using UnityEngine;

public static class Vungle
{
    /// <summary>
    /// Stand-in only: the switch a test sets to make the next load fail.
    /// </summary>
    public static bool FailNextLoad;

    public static event Action onInitializeEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;

    /// <summary>
    /// Initialises, then loads each placement it was given.
    /// </summary>
    public static void init(string appId, string[] placements)
    {
        Deliver(() =>
        {
            onLogEvent?.Invoke("initialised app " + appId + " with " + placements.Length + " placements");
            onInitializeEvent?.Invoke();
        });
        foreach (string placementId in placements)
        {
            loadAd(placementId);
        }
    }

    public static void loadAd(string placementId)
    {
        bool playable = !FailNextLoad;
        FailNextLoad = false;
        Deliver(() => adPlayableEvent?.Invoke(placementId, playable));
    }

    /// <summary>
    /// Plays the placement's ad to its end; it is not playable again until loaded again.
    /// </summary>
    public static void playAd(string placementId)
    {
        Deliver(() =>
        {
            onAdStartedEvent?.Invoke(placementId);
            adPlayableEvent?.Invoke(placementId, false);
            onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { WasCallToActionClicked = false, IsCompletedView = true });
        });
    }

    private static void Deliver(Action raise)
    {
        Engine.Post(() =>
        {
            if (UnityEngine.Object.FindObjectOfType<VungleManager>() != null)
            {
                raise();
            }
        });
    }
}

/// <summary>
/// The component the SDK's events arrive through.
/// </summary>
public class VungleManager : MonoBehaviour
{
}

public class AdFinishedEventArgs
{
    public bool WasCallToActionClicked { get; set; }

    public bool IsCompletedView { get; set; }
}
