/*
 * Drives AdMediationManager through whole show cycles in one-second Engine frames. The configs are
 * built in code, the FailNextLoad flags of the network SDK classes force failed loads, and an
 * IngestionServer keeps the JSON bodies posted to each route. The constructor resets the eight
 * adapters and points both trackers at a fresh server. Start wires the manager as the example
 * does, Show waits for IsCanShow and returns the single result, and Received polls the server
 * until enough matching records arrive. Adapters and saved prefs live on across Engine.Restart,
 * which the tests that restart midway depend on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AudienceNetwork;
using GiftFireHoseNetwork;
using GoogleMobileAds.Api;
using Ingestion;
using Jalsarix.Mediation;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MediationTests
    {
        private const float Frame = 1f;
        /// <summary>
        /// These are the adapter names AdsFactory resolves; Config gives every one of them an app
        /// id of the form NAME-app.
        /// </summary>
        private static readonly string[] Networks = { "FACEBOOK", "ADMOB", "VUNGLE", "APPLOVIN", "UNITY_VIDEO", "IRON_SOURCE_MEDIATION", "FACEBOOK_INTERSTITAL", "ADMOB_INTERSTITAL" };
        private readonly IngestionServer server = new IngestionServer();

        /// <summary>
        /// The adapters outlive a restart, so each test starts them with no placements (and reads
        /// WaitTime once, which clears a wrap left by another test); the trackers point at a fresh
        /// ingestion stand-in, as the example sets them up. It is left running: a batch still under
        /// way when the test ends would otherwise fail and be queued again into the next test's
        /// PlayerPrefs.
        /// </summary>
        public MediationTests()
        {
            Engine.Restart();
            PlayerPrefs.DeleteAll();
            foreach (string name in Networks)
            {
                AdsFactory.GetAdByName(name).mConfig.Clear();
                AdsFactory.GetAdByName(name).PlacesmentId = string.Empty;
                _ = AdsFactory.GetAdByName(name).WaitTime;
            }
            server.Start();
            GiftFireHoseAPIBaseInfo info = new GiftFireHoseAPIBaseInfo();
            info.gift_fire_hose_domain_development = server.Url;
            info.gift_fire_hose_domain_production = server.Url;
            // The ad event route carries the show records, read as GiftFireHoseIncomeRecordModel;
            // the custom route carries the behaviour records, read as GiftFireHoseCustomModel.
            info.gift_fire_hose_ad_event_route = "/in-app-liquidate";
            info.gift_fire_hose_custom_event_route = "/in-app-behavior";
            GiftFireHoseTrack track = GiftFireHoseTrack.Instance;
            GiftFireHoseCustomEventTrack custom = GiftFireHoseCustomEventTrack.Instance;
            GiftFireHoseAPIBaseHelper.Instance.ConfigAPIBaseInfo(info);
            GiftFireHoseConfigModel config = new GiftFireHoseConfigModel();
            config.app_name = "Test App";
            config.user_id = "player_5";
            track.Config(config);
            custom.Config(config);
        }

        /// <summary>
        /// Entries have the form NETWORK#placement#count. For example, Config(1, 24,
        /// "FACEBOOK#fbA#3") gives queue_reset_interval 1 and cap_reset_interval 24, a sdk_config
        /// with an app id such as FACEBOOK-app for each of the eight names, and a global list
        /// holding just that entry. The fixed queue_load_interval 3 and queue_over_interval 40
        /// become QueueWaitTime and NextWaitTime.
        /// </summary>
        private static string Config(int windowMinutes, int capHours, params string[] entries)
        {
            string apps = string.Join(",", Networks.Select(n => "\"" + n + "\":{\"app_id\":\"" + n + "-app\"}"));
            return "{\"queue_reset_interval\":" + windowMinutes + ",\"cap_reset_interval\":" + capHours + ",\"queue_load_interval\":3,\"queue_over_interval\":40,"
                + "\"sdk_config\":{" + apps + "},\"placement_config\":{\"global\":[" + string.Join(",", entries.Select(e => "\"" + e + "\"")) + "]}}";
        }

        /// <summary>
        /// As the example joins it: the manager's Start runs, the show callbacks go to the tracker,
        /// then Init; one frame on, the networks' first loads have answered.
        /// </summary>
        private static AdMediationManager Start(string reward, string interstitial)
        {
            AdMediationManager manager = AdMediationManager.Instance;
            Engine.Step(Frame);
            manager.VideoShowCallback = (ad, places) => GiftFireHoseTrack.Instance.TrackAdEvent(GiftAdEventNameEnum.rewarded_video_show, Platform(ad), places, ad.GetCurrentPlacementId());
            manager.InterstitialShowCallback = (ad, places) => GiftFireHoseTrack.Instance.TrackAdEvent(GiftAdEventNameEnum.interstitial_show, Platform(ad), places, ad.GetCurrentPlacementId());
            manager.Init(reward, interstitial);
            Engine.Step(Frame);
            return manager;
        }

        private static GiftAdPlatformNameEnum Platform(AdBase ad)
        {
            return (GiftAdPlatformNameEnum)Enum.Parse(typeof(GiftAdPlatformNameEnum), ad.GetName());
        }

        /// <summary>
        /// Waits until IsCanShow, shows, and gives the one result the caller got; then the player
        /// comes back two seconds later (the managers ask their networks at most once a second).
        /// </summary>
        private static string Show(AdMediationManager manager)
        {
            List<string> got = new List<string>();
            Assert.True(Engine.RunUntil(manager.IsCanShow, Frame));
            manager.ShowVideo((result, name, placementId, places) => got.Add(result + " " + name + " " + placementId + " " + places), "shop");
            Assert.True(Engine.RunUntil(() => got.Count > 0, Frame));
            Engine.Run(2, Frame);
            // Single throws unless exactly one result came, so a double or a missing callback
            // fails the test.
            return got.Single();
        }

        private static bool CanShow(AdMediationManager manager)
        {
            // Two frames pass first, so the managers have asked their networks again before
            // IsCanShow answers.
            Engine.Run(2, Frame);
            return manager.IsCanShow();
        }

        private List<T> Received<T>(string route, Func<T, bool> match, int count)
        {
            // Every poll decodes all the records on the route again, so count is the total number
            // of matches so far, not the number of new ones.
            Func<List<T>> found = () => server.Received(route).Select(JsonUtility.FromJson<T>).Where(match).ToList();
            Assert.True(Engine.RunUntil(() => found().Count >= count, Frame));
            return found();
        }

        [Fact]
        public void InitParsesBothConfigsAndInitialisesEachNamedNetwork()
        {
            Start(Config(5, 24, "FACEBOOK#fb1#2", "ADMOB#am1", "VUNGLE#vg1#2", "APPLOVIN#al1#2", "UNITY_VIDEO#un1#2", "IRON_SOURCE_MEDIATION#is1#2"),
                Config(5, 24, "FACEBOOK_INTERSTITAL#fi1#2", "ADMOB_INTERSTITAL#ai1#2"));
            // ADMOB is left out because its entry ADMOB#am1 has no count and so gives the adapter
            // no placement.
            string[] named = { "FACEBOOK", "VUNGLE", "APPLOVIN", "UNITY_VIDEO", "IRON_SOURCE_MEDIATION", "FACEBOOK_INTERSTITAL", "ADMOB_INTERSTITAL" };

            // Each named adapter holds exactly one placement, which must become ready, and takes
            // its app id from sdk_config.
            Assert.True(Engine.RunUntil(() => named.All(n => AdsFactory.GetAdByName(n).CanShow(AdsFactory.GetAdByName(n).mConfig.Single().PlacementId) == AdResultReason.eReady), Frame));
            Assert.All(named, n => Assert.Equal(n + "-app", AdsFactory.GetAdByName(n).GetCurrentAdsId()));
            Assert.Empty(AdsFactory.GetAdByName("ADMOB").mConfig);
        }

        [Fact]
        public void ShowVideoPlaysTheFirstReadyPlacementOncePerWindowThenByCount()
        {
            // The window is one minute with three plays each. FACEBOOK then ADMOB play once; 15
            // frames later neither can play. After 40 more frames FACEBOOK, the first entry, plays
            // again.
            AdMediationManager manager = Start(Config(1, 24, "FACEBOOK#fbA#3", "ADMOB#amA#3"), "");

            Assert.Equal("AD_SUCCESS FACEBOOK fbA shop", Show(manager));
            Assert.Equal("AD_SUCCESS ADMOB amA shop", Show(manager));
            Engine.Run(15, Frame);
            Assert.False(CanShow(manager));

            Engine.Run(40, Frame);
            Assert.Equal("AD_SUCCESS FACEBOOK fbA shop", Show(manager));
        }

        [Fact]
        public void WhenNoVideoCanPlayAnInterstitialStandsInAndIsRecorded()
        {
            // With no rewarded placements, the interstitial plays in the video's place and its
            // result comes to the ShowVideo caller. This fallback is on unless
            // SetSupportInterstitalADInVideo is set to false.
            AdMediationManager manager = Start("", Config(5, 24, "FACEBOOK_INTERSTITAL#fiS#2"));

            Assert.Equal("AD_SUCCESS FACEBOOK_INTERSTITAL fiS shop", Show(manager));
            // Right after the show the interstitial is not ready, and it becomes ready again after
            // more frames.
            Assert.False(manager.IsCanShowInterstitial());
            Assert.True(Engine.RunUntil(manager.IsCanShowInterstitial, Frame));

            // The fallback is logged as the custom event ad_interstitial_from, with action set to
            // action and values set to video_supplement.
            GiftFireHoseCustomModel record = Received<GiftFireHoseCustomModel>("/in-app-behavior", r => r.event_name == "ad_interstitial_from", 1).Single();
            Assert.Equal("action", record.action);
            Assert.Equal("video_supplement", record.values);
        }

        [Fact]
        public void EachOfTheEightAdaptersPlaysItsNetworkAndReportsItsResult()
        {
            AdMediationManager manager = Start(Config(5, 24, "FACEBOOK#fb8#1", "ADMOB#am8#1", "VUNGLE#vg8#1", "APPLOVIN#al8#1", "UNITY_VIDEO#un8#1", "IRON_SOURCE_MEDIATION#is8#1"),
                Config(5, 24, "FACEBOOK_INTERSTITAL#fi8#1", "ADMOB_INTERSTITAL#ai8#1"));

            // Each placement has one play, so the eight shows go through the rewarded entries in
            // config order and then through the two interstitials as fallback.
            List<string> results = Enumerable.Range(0, 8).Select(i => Show(manager)).ToList();

            // Each result reads RESULT NAME PLACEMENT PLACES, so parts 1 and 2 are the network and
            // the placement.
            Assert.Equal(new[] { "FACEBOOK fb8", "ADMOB am8", "VUNGLE vg8", "APPLOVIN al8", "UNITY_VIDEO un8", "IRON_SOURCE_MEDIATION is8", "FACEBOOK_INTERSTITAL fi8", "ADMOB_INTERSTITAL ai8" },
                results.Select(r => r.Split(' ')[1] + " " + r.Split(' ')[2]));
            Assert.All(results, r => Assert.StartsWith("AD_SUCCESS ", r));
        }

        [Fact]
        public void AFailedLoadMovesFacebookAndAdmobToTheirNextPlacementAfterWaitTime()
        {
            // Each flag fails the next load of its SDK, which here is the load of the first
            // placements, fbF1 and amF1.
            AudienceNetworkAds.FailNextLoad = true;
            MobileAds.FailNextLoad = true;
            AdMediationManager manager = Start(Config(0, 24, "FACEBOOK#fbF1#2", "FACEBOOK#fbF2#2", "ADMOB#amF1#2", "ADMOB#amF2#2"), "");

            // Nine frames on, the failed placements are still current. Two more frames pass the
            // wait of at least ten seconds, and the second placements play.
            Engine.Run(9, Frame);
            Assert.Equal("fbF1", AdsFactory.GetAdByName("FACEBOOK").GetCurrentPlacementId());
            Assert.Equal("amF1", AdsFactory.GetAdByName("ADMOB").GetCurrentPlacementId());
            Engine.Run(2, Frame);
            Assert.Equal("AD_SUCCESS FACEBOOK fbF2 shop", Show(manager));
            Assert.Equal("AD_SUCCESS ADMOB amF2 shop", Show(manager));
        }

        [Fact]
        public void ResetPlayCountRefillsCountsOnceANetworkHasUsedThemAll()
        {
            // With one play and a zero-minute window, fbR is spent after one show. Ten frames
            // later the asserts expect its PlayCount to be 2 and another show to succeed.
            AdMediationManager manager = Start(Config(0, 24, "FACEBOOK#fbR#1"), "");

            Assert.Equal("AD_SUCCESS FACEBOOK fbR shop", Show(manager));
            Assert.False(CanShow(manager));
            Engine.Run(10, Frame);
            Assert.Equal(2, AdsFactory.GetAdByName("FACEBOOK").mConfig.Single().PlayCount);
            Assert.Equal("AD_SUCCESS FACEBOOK fbR shop", Show(manager));
        }

        [Fact]
        public void ShowCallbacksRunOnEachShowAndTheAdEventsReachTheIngestionServer()
        {
            // UNITY_VIDEO has one play, so the second show is the ADMOB_INTERSTITAL fallback. Both
            // shows go through the show callbacks to the ad event route.
            AdMediationManager manager = Start(Config(5, 24, "UNITY_VIDEO#unT#1"), Config(5, 24, "ADMOB_INTERSTITAL#aiT#1"));

            Show(manager);
            Show(manager);

            // placement_key carries the places argument shop, which keeps records with other keys
            // out.
            List<GiftFireHoseIncomeRecordModel> records = Received<GiftFireHoseIncomeRecordModel>("/in-app-liquidate", r => r.placement_key == "shop", 2);
            // Arrival order is not fixed, so the lines are sorted. rewarded_video_show sorts after
            // interstitial_show, so descending order puts it first.
            Assert.Equal(new[] { "rewarded_video_show UNITY_VIDEO unT", "interstitial_show ADMOB_INTERSTITAL aiT" },
                records.Select(r => r.event_name + " " + r.ad_platform + " " + r.placement_id).OrderByDescending(s => s));
        }

        [Fact]
        public void AdsConfigReadsEntriesInOrderWithIntervalsAppIdsAndSavedCounts()
        {
            // A reset time of now and a saved count of 0 for p1 lie within the cap interval, so p1
            // starts with PlayCount 0 instead of its configured 2.
            MediationPlayerPrefs prefs = AdMediationManager.Instance.playerPrefs;
            prefs.VideoResetTime = TimeUtils.GetCurrentUTSeconds().ToString();
            prefs.VideoCapTime = "{\"p1\":0}";

            // bad#x has only two parts and is dropped, and ADMOB#p2#3.0 reads as a count of 3.
            // NOPE#p3#1 keeps its placement, but NOPE is no known network, so it stays out of
            // GetList.
            AdsConfig config = new AdsConfig(Config(2, 3, "FACEBOOK#p1#2", "bad#x", "ADMOB#p2#3.0", "NOPE#p3#1", "FACEBOOK#p4#1"));

            Assert.Equal(new[] { "p1", "p2", "p3", "p4" }, config.GetPlaceMentConfigs().Select(p => p.PlacementId));
            Assert.Equal(new[] { 0, 3, 1, 1 }, config.GetPlaceMentConfigs().Select(p => p.PlayCount));
            Assert.Equal(new[] { "FACEBOOK", "ADMOB" }, config.GetList().Select(a => a.GetName()));
            // queue_reset_interval is given in minutes and cap_reset_interval in hours: 2 gives
            // 120 s and 3 gives 10800 s.
            Assert.Equal(120, config.QueueResetInterval);
            Assert.Equal(10800, config.CapResetInterval);
            AdBase facebook = AdsFactory.GetAdByName("FACEBOOK");
            // The FACEBOOK adapter gets both of its entries and its app id, QueueWaitTime from
            // queue_load_interval (3) and NextWaitTime from queue_over_interval (40).
            Assert.Equal(new[] { "p1", "p4" }, facebook.mConfig.Select(p => p.PlacementId));
            Assert.Equal("FACEBOOK-app", facebook.AdsId);
            Assert.Equal(3, facebook.QueueWaitTime);
            Assert.Equal(40, facebook.NextWaitTime);

            // A config without placement_config gives an empty list instead of throwing.
            Assert.Empty(new AdsConfig("{\"queue_reset_interval\":1}").GetPlaceMentConfigs());
            // Interstitial configs drop the two-part entry x#y in the same way.
            Assert.Equal(new[] { "i1", "i2" }, new InterstitialAdConfig(Config(1, 1, "FACEBOOK_INTERSTITAL#i1#1", "x#y", "ADMOB_INTERSTITAL#i2#1")).GetPlaceMentConfigs().Select(p => p.PlacementId));
        }

        [Fact]
        public void NetworksListedWithoutAnSdkConfigOrBeforeABadEntryStillGetStarted()
        {
            // Without any sdk_config, FACEBOOK still starts and plays.
            AdMediationManager manager = Start("{\"placement_config\":{\"global\":[\"FACEBOOK#fbN#2\"]}}", "");
            Assert.Equal("AD_SUCCESS FACEBOOK fbN shop", Show(manager));

            Engine.Restart();
            // A count of x in the last entry does not make Start throw.
            Assert.Null(Record.Exception(() => Start(Config(5, 24, "VUNGLE#vgN#2", "ADMOB#amN#x"), "")));
        }

        [Fact]
        public void ConfigCountsWithADecimalPointReadTheSameInACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, yet the counts 2.0 still read as 2, so the parse
            // does not follow the current culture. The finally restores the culture for the tests
            // that follow.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2, new AdsConfig(Config(1, 1, "FACEBOOK#d1#2.0")).GetPlaceMentConfigs().Single().Count);
                Assert.Equal(2, new InterstitialAdConfig(Config(1, 1, "FACEBOOK_INTERSTITAL#d2#2.0")).GetPlaceMentConfigs().Single().Count);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AdBaseKeepsAPlacementWithPlaysLeftAndWaitsAtLeastTenSecondsOrTheOverIntervalAfterAWrap()
        {
            // Two FACEBOOK placements with one play each are set up; only the AdsConfig
            // constructor runs, with no manager.
            new AdsConfig(Config(1, 1, "FACEBOOK#r1#1", "FACEBOOK#r2#1"));
            AdBase facebook = AdsFactory.GetAdByName("FACEBOOK");

            // SwitchPlacementId stays on r1 while it has plays and moves to r2 once
            // ReducePlayCount has spent it. Without a wrap, WaitTime reads 10.
            Assert.Equal("r1", facebook.SwitchPlacementId());
            facebook.ReducePlayCount();
            Assert.Equal("r2", facebook.SwitchPlacementId());
            Assert.Equal(10, facebook.WaitTime);

            // Going from r2 back to r1 wraps the list, so the next WaitTime read gives the over
            // interval, 40, and clears the wrap. The read after that gives 10 again, as does the
            // move from r1 to r2, which does not wrap.
            Assert.Equal("r1", facebook.GetNextPlacementId());
            Assert.Equal(40, facebook.WaitTime);
            Assert.Equal(10, facebook.WaitTime);
            Assert.Equal("r2", facebook.GetNextPlacementId());
            Assert.Equal(10, facebook.WaitTime);
        }

        [Fact]
        public void CountsRuleOutsideTheWindowAreKeptWithinTheCapIntervalAndClearedAfterIt()
        {
            // The window is 0 and the cap is 1 hour, so two shows spend both plays of isC.
            string reward = Config(0, 1, "IRON_SOURCE_MEDIATION#isC#2");
            AdMediationManager manager = Start(reward, "");
            Assert.Equal("AD_SUCCESS IRON_SOURCE_MEDIATION isC shop", Show(manager));
            Assert.Equal("AD_SUCCESS IRON_SOURCE_MEDIATION isC shop", Show(manager));
            Assert.False(CanShow(manager));

            // After a restart the spent counts come back from the prefs, since the reset time lies
            // within the one-hour cap interval.
            Engine.Restart();
            manager = Start(reward, "");
            Assert.False(CanShow(manager));

            // Moving the reset time 3700 s back, past the 3600 s cap interval, clears the saved
            // counts on the next start.
            manager.playerPrefs.VideoResetTime = (TimeUtils.GetCurrentUTSeconds() - 3700).ToString();
            Engine.Restart();
            manager = Start(reward, "");
            Assert.True(Engine.RunUntil(manager.IsCanShow, Frame));
        }

        [Fact]
        public void WithoutTheFallbackOrBeforeInitNothingPlaysAndNoResultComes()
        {
            // Before Init, neither a video nor an interstitial can show.
            AdMediationManager manager = AdMediationManager.Instance;
            Assert.False(manager.IsCanShow());
            Assert.False(manager.IsCanShowInterstitial());

            manager = Start("", Config(5, 24, "FACEBOOK_INTERSTITAL#fiN#2"));
            // With the fallback off, a ready interstitial does not make IsCanShow true, and
            // ShowVideo gives the caller no result at all.
            manager.SetSupportInterstitalADInVideo = false;
            Assert.True(Engine.RunUntil(manager.IsCanShowInterstitial, Frame));
            Assert.False(CanShow(manager));
            bool called = false;
            manager.ShowVideo((result, name, placementId, places) => called = true);
            Engine.Run(3, Frame);
            Assert.False(called);
        }

        [Fact]
        public void AppLovinLoadsTheNextZoneAfterAFailedLoadAndTheSameZoneAfterAHide()
        {
            // AppLovin's first load, of zone zA, fails.
            AppLovin.FailNextLoad = true;
            AdMediationManager manager = Start(Config(5, 24, "APPLOVIN#zA#2", "APPLOVIN#zB#2"), "");
            AdBase appLovin = AdsFactory.GetAdByName("APPLOVIN");

            // Nine frames on, zA is still loading and zB is the zone that plays. Two frames after
            // that show zB is loading again, and it is ready ten frames later.
            Engine.Run(9, Frame);
            Assert.Equal(AdResultReason.eIsloading, appLovin.CanShow("zA"));
            Assert.Equal("AD_SUCCESS APPLOVIN zB shop", Show(manager));
            Engine.Run(2, Frame);
            Assert.Equal(AdResultReason.eIsloading, appLovin.CanShow("zB"));
            Engine.Run(10, Frame);
            Assert.Equal(AdResultReason.eReady, appLovin.CanShow("zB"));
        }
    }
}
