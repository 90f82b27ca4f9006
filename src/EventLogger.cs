using GiftFireHoseNetwork;

/// <summary>
/// Records the game's events with the custom-event tracker.
/// </summary>
public class EventLogger : Jalsarix.Singleton<EventLogger>
{
    /// <summary>
    /// Records the event through GiftFireHoseCustomEventTrack. No caller shows what the flag
    /// means; it changes nothing.
    /// </summary>
    public void LogEventTotal(string eventName, string action, string values, bool flag)
    {
        GiftFireHoseCustomEventTrack.Instance.TrackCustomEvent(eventName, action, values);
    }
}
