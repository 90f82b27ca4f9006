/*
 * Checks the groundwork the mediation code rests on: the app config values, MediationPlayerPrefs
 * across an engine restart, the RandomDelayActive animator delay, Utils.CreateDir, and the number
 * and time helpers. Each test starts from Engine.Restart and an emptied PlayerPrefs file. The
 * assembly attribute runs tests one at a time because the engine, the singletons and that single
 * prefs file are shared static state.
 */
using System;
using System.IO;
using Jalsarix;
using Jalsarix.Mediation;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class FoundationTests
    {
        public FoundationTests()
        {
            Engine.Restart();
            PlayerPrefs.DeleteAll();
        }

        [Fact]
        public void AppConfigGivesTheAssetsValues()
        {
            Assert.Equal("Sample Client", AppConfig.ClientName);
            Assert.Equal("android", AppConfig.Platform);
            Assert.Equal("Boss", AppConfig.BossName);
            Assert.Equal("com.example.game", AppConfig.PackageName);
            Assert.Equal("100000000000001", AppConfig.FaceBookId);
        }

        [Fact]
        public void MediationPlayerPrefsSurviveARestart()
        {
            MediationPlayerPrefs prefs = new MediationPlayerPrefs();
            prefs.VideoCapTime = "{\"p1\":2}";
            prefs.VideoResetTime = "1700000000";
            prefs.InterCapTime = "{\"i1\":1}";
            prefs.InterResetTime = "1700000100";

            // A new instance reads the four values back after a restart, so they come through the
            // prefs and not from the first object.
            Engine.Restart();

            MediationPlayerPrefs after = new MediationPlayerPrefs();
            Assert.Equal("{\"p1\":2}", after.VideoCapTime);
            Assert.Equal("1700000000", after.VideoResetTime);
            Assert.Equal("{\"i1\":1}", after.InterCapTime);
            Assert.Equal("1700000100", after.InterResetTime);
        }

        [Fact]
        public void RandomDelayActiveTurnsTheAnimatorBackOnWithinItsWindow()
        {
            GameObject bg = new GameObject("bg");
            Animator animator = bg.AddComponent<Animator>();
            RandomDelayActive delay = bg.AddComponent<RandomDelayActive>();
            GameObject hidden = new GameObject("hidden");
            hidden.transform.SetParent(bg.transform);
            hidden.SetActive(false);
            Engine.Step(0.1f);

            // What OnAnimPlayFinish writes to the error stream, where Debug.LogError goes, is
            // caught by swapping the writer. The finally puts the writer back even when the call
            // throws.
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                delay.OnAnimPlayFinish();
            }
            finally
            {
                Console.SetError(error);
            }

            // The only error output expected is the text False, and the animator is off right
            // after the call.
            Assert.Equal("False", log.ToString().Trim());
            Assert.False(animator.enabled);
            // Eight more 0.1 s frames leave the animator off and thirteen more turn it on. The
            // delay therefore ends after about 0.8 s and by about 2.1 s of frames after the call.
            Engine.Run(8, 0.1f);
            Assert.False(animator.enabled);
            Engine.Run(13, 0.1f);
            Assert.True(animator.enabled);
        }

        [Fact]
        public void CreateDirMakesTheMissingFoldersOfABackslashPath()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);

            // CreateDir makes a folder for every backslash-separated part except the last, which
            // is taken as a file name and not created.
            Utils.CreateDir(root + "\\save\\slot1\\game.dat");

            Assert.True(Directory.Exists(root + "\\save"));
            Assert.True(Directory.Exists(root + "\\save\\slot1"));
            Assert.False(Directory.Exists(root + "\\save\\slot1\\game.dat"));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ConvertAndTimeRulesThatAdsConfigRestsOn()
        {
            // Decimal text is read as whole numbers: 2.5 gives 2 and 3.5 gives 4, so halves go to
            // the even neighbour. Text that is not a number throws a FormatException or a subtype
            // of it.
            Assert.Equal(1700000000L, ConvertUtil.Str2Long("1700000000.0"));
            Assert.Equal(2, ConvertUtil.Str2Int("2.5"));
            Assert.Equal(4, ConvertUtil.Str2Int("3.5"));
            Assert.ThrowsAny<FormatException>(() => ConvertUtil.Str2Int("two"));
            // GetCurrentUTSeconds counts Unix seconds and must lie within two seconds of the
            // system clock.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.InRange(TimeUtils.GetCurrentUTSeconds(), now - 2, now + 2);
            // Times 86399 s apart, counted from now, are the same day; times 86400 s apart are
            // not.
            Assert.True(TimeUtils.isSameDay(now, now + 86399));
            Assert.False(TimeUtils.isSameDay(now, now + 86400));
        }
    }
}
