using System;
using System.Threading;
using Jalsarix;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// GameTimeManager in the scene with a logged-in user: the game clock runs with the frames, and
    /// after a pause and a resume it restarts from the device clock and is re-synced to the server.
    /// </summary>
    internal static class GameClock
    {
        public static void Run()
        {
            Singleton<CommonDataManager>.Instance.UserID = "player-1";
            new GameObject("GameTimeManager").AddComponent<GameTimeManager>();
            Engine.Run(10, Program.FrameTime);
            Print("after 10 frames");

            Engine.SendApplicationPause(true);
            Thread.Sleep(1000);
            Engine.SendApplicationPause(false);
            Engine.Run(2, Program.FrameTime);
            Print("after a 1 s pause, a resume and the re-sync, 2 frames on");
        }

        private static void Print(string when)
        {
            long clock = GameManager.Instance.CurrentUTCMilliSeconds;
            long machine = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Console.WriteLine("Game clock {0}: {1} ({2:HH:mm:ss.fff} UTC), {3:+0;-0;0} ms from this machine's clock", when, clock, DateTimeOffset.FromUnixTimeMilliseconds(clock), clock - machine);
        }
    }
}
