using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Logs the game's app events to Facebook.
/// </summary>
public static class FacebookLogger
{
    /// <summary>
    /// A rewarded video started playing on the given network.
    /// </summary>
    public static void WatchVideo(string networkName)
    {
        FB.LogAppEvent("watch_video", null, new Dictionary<string, object> { { "network", networkName } });
    }
}
