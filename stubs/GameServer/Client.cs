// Stand-in for the game server's client (Jalsarix.Network): only the time sync. The answer comes on
// a later frame and carries this machine's UTC clock in milliseconds.
using System;
using UnityEngine;

namespace Jalsarix.Network
{
    public class SyncTimeOutput
    {
        /// <summary>
        /// The server's UTC time in milliseconds since the Unix epoch.
        /// </summary>
        public long CurrentUtcTime;
    }

    public class NetworkError
    {
    }

    public static class Client
    {
        /// <summary>
        /// Asks the server for its time; success gets the answer on the next frame.
        /// </summary>
        public static void SyncTime(Action<SyncTimeOutput> success, Action<NetworkError> failure)
        {
            Engine.Post(() => success(new SyncTimeOutput { CurrentUtcTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }));
        }
    }
}
