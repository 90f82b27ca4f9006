/*
 * Checks the frame-driven clock of GameManager. With a GameTimeManager present, the clock moves by
 * each frame's time. A pause and resume resyncs it to the server when a user id is set, or
 * restarts it from the device clock when the id is empty.
 */
using System;
using Jalsarix;
using Jalsarix.Mediation;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameClockTests
    {
        public GameClockTests()
        {
            Engine.Restart();
            PlayerPrefs.DeleteAll();
        }

        private static long Clock
        {
            get { return GameManager.Instance.CurrentUTCMilliSeconds; }
        }

        /// <summary>
        /// Frames of 10 s run at once, so the frame-driven clock runs far ahead of the real ones.
        /// </summary>
        private static long PauseAndResumeThenClockAfterTwoFrames()
        {
            Engine.SendApplicationPause(true);
            Engine.SendApplicationPause(false);
            Engine.Run(2, 10f);
            return Clock;
        }

        [Fact]
        public void TheClockFollowsTheFramesAndIsReSyncedToTheServerOnResume()
        {
            Singleton<CommonDataManager>.Instance.UserID = "player-1";
            long device = TimeUtils.GetCurrentUTCMilliSeconds();
            new GameObject("GameTimeManager").AddComponent<GameTimeManager>();
            Engine.Run(3, 10f);
            // Three 10 s frames put the clock 30000 ms past the device time read before them; the
            // 500 ms of slack covers the real time the run takes.
            Assert.InRange(Clock - device, 30000, 30500);

            // The first frame runs from the device clock, then the server's answer restarts it.
            long clock = PauseAndResumeThenClockAfterTwoFrames();
            // Only the second frame after the resume adds on top of real time, so the clock leads
            // real time by about 10000 ms.
            Assert.InRange(clock - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), 9500, 10000);
        }

        [Fact]
        public void WithoutAUserTheResumeRunsFromTheDeviceClockUnsynced()
        {
            Singleton<CommonDataManager>.Instance.UserID = "";
            new GameObject("GameTimeManager").AddComponent<GameTimeManager>();
            Engine.Run(3, 10f);

            long clock = PauseAndResumeThenClockAfterTwoFrames();
            // Without a user id both frames after the resume count, giving about 20000 ms over the
            // device clock.
            Assert.InRange(clock - TimeUtils.GetCurrentUTCMilliSeconds(), 19500, 20000);
        }
    }
}
