/*
 * Runs the GiftFireHose trackers end to end against a local IngestionServer, which records every
 * request body by route. Each test restarts the engine, clears PlayerPrefs and starts the server,
 * and Dispose stops it again. Setup sends both domains and both routes to the server and gives
 * both trackers the same fixed config. Received advances frames until enough bodies have arrived
 * and parses them from JSON, while Queued reads the pending income records that the tracker stores
 * in PlayerPrefs. The tests cover config fields and timestamps, one-time events, the custom route,
 * offline queuing across a restart, and batched resending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GiftFireHoseNetwork;
using Ingestion;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TrackingTests : IDisposable
    {
        private const string Income = "/in-app-liquidate";
        private const string Custom = "/in-app-behavior";
        private const float Frame = 0.01f;
        private readonly IngestionServer server = new IngestionServer();

        public TrackingTests()
        {
            Engine.Restart();
            PlayerPrefs.DeleteAll();
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// Points both trackers at the stand-in after their Awake, then configures them, as the
        /// example does.
        /// </summary>
        private GiftFireHoseTrack Setup()
        {
            GiftFireHoseTrack track = GiftFireHoseTrack.Instance;
            GiftFireHoseCustomEventTrack custom = GiftFireHoseCustomEventTrack.Instance;
            GiftFireHoseAPIBaseInfo info = new GiftFireHoseAPIBaseInfo();
            // Both the development and production domains point at the server, so requests reach
            // it whichever one the helper picks.
            info.gift_fire_hose_domain_development = server.Url;
            info.gift_fire_hose_domain_production = server.Url;
            info.gift_fire_hose_ad_event_route = Income;
            info.gift_fire_hose_custom_event_route = Custom;
            GiftFireHoseAPIBaseHelper.Instance.ConfigAPIBaseInfo(info);
            GiftFireHoseConfigModel config = new GiftFireHoseConfigModel();
            config.app_name = "Test App";
            config.bundle_id = "com.example.test";
            config.country_code = "DE";
            config.user_id = "player_7";
            config.gaid = "gaid-7";
            track.Config(config);
            custom.Config(config);
            return track;
        }

        private List<T> Received<T>(string route, int count)
        {
            // The wait must succeed, so the test fails here instead of reading a short list. The
            // list is then read again to parse every body received so far.
            Assert.True(Engine.RunUntil(() => server.Received(route).Count >= count, Frame));
            return server.Received(route).Select(JsonUtility.FromJson<T>).ToList();
        }

        private static List<GiftFireHoseIncomeRecordModel> Queued()
        {
            // The "[]" default makes a missing key read as an empty queue.
            return JsonHelper.jsonToList<GiftFireHoseIncomeRecordModel>(PlayerPrefs.GetString("ad_event_local_key_v2", "[]"));
        }

        /// <summary>
        /// Runs frames for a moment of real time, so that any request still under way lands.
        /// </summary>
        private static void Settle()
        {
            // The condition is never true, so this always runs until the 0.3 limit, and its result
            // is ignored.
            Engine.RunUntil(() => false, Frame, 0.3);
        }

        private static void AssertConfigFields(BaseModel record)
        {
            Assert.Equal("Test App", record.app_name);
            Assert.Equal("com.example.test", record.bundle_id);
            Assert.Equal("DE", record.country_code);
            Assert.Equal("player_7", record.user_id);
            Assert.Equal("gaid-7", record.gaid);
        }

        [Fact]
        public void IncomeEventsReachTheServerSignedWithConfigFieldsAndTimes()
        {
            GiftFireHoseTrack track = Setup();

            track.TrackFirstLaunchEvent();
            track.TrackChannelConfirmEvent();
            track.TrackAdEvent(GiftAdEventNameEnum.rewarded_video_show, GiftAdPlatformNameEnum.VUNGLE, "level_end", "vungle-1");
            track.TrackIAPEvent(1.99, "USD", "Coins", "coins_1");
            track.TrackIAPSubscriptionEvent(9.99, "EUR", "VIP", "vip_month");
            // The second first_launch and channel_confirm calls must send nothing, because the
            // count stays at 5 even after settling.
            track.TrackFirstLaunchEvent();
            track.TrackChannelConfirmEvent();
            List<GiftFireHoseIncomeRecordModel> records = Received<GiftFireHoseIncomeRecordModel>(Income, 5);
            Settle();

            Assert.Equal(5, server.Received(Income).Count);
            Dictionary<string, GiftFireHoseIncomeRecordModel> byName = records.ToDictionary(r => r.event_name);
            // Ordinal ordering puts the upper-case "IAP/subscription" before the lower-case names.
            Assert.Equal(new[] { "IAP/subscription", "channel_confirm", "first_launch", "iap", "rewarded_video_show" }, byName.Keys.OrderBy(k => k, StringComparer.Ordinal));
            // Every record must carry the same init_time. For first_launch, time equals init_time
            // and stay_time is 0.
            string install = byName["first_launch"].init_time;
            foreach (GiftFireHoseIncomeRecordModel record in records)
            {
                AssertConfigFields(record);
                Assert.Equal(install, record.init_time);
                Assert.InRange(DateTime.Parse(record.time).ToUniversalTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
                // stay_time is in milliseconds, so 60000 allows one minute.
                Assert.InRange(record.stay_time, 0, 60000);
            }
            Assert.Equal(install, byName["first_launch"].time);
            Assert.Equal(0, byName["first_launch"].stay_time);
            Assert.Equal("VUNGLE", byName["rewarded_video_show"].ad_platform);
            Assert.Equal("level_end", byName["rewarded_video_show"].placement_key);
            Assert.Equal("vungle-1", byName["rewarded_video_show"].placement_id);
            Assert.Equal(1.99, byName["iap"].price);
            Assert.Equal("coins_1", byName["iap"].product_id);
            Assert.Equal("EUR", byName["IAP/subscription"].currency_code);
            Assert.Equal("VIP", byName["IAP/subscription"].product_name);
        }

        [Fact]
        public void CustomEventsReachTheServerOnTheirOwnRoute()
        {
            Setup();

            GiftFireHoseCustomEventTrack.Instance.TrackCustomEvent("level_up", "reach", "level=3", "g1");
            GiftFireHoseCustomModel record = Received<GiftFireHoseCustomModel>(Custom, 1).Single();

            Assert.Equal("level_up", record.event_name);
            Assert.Equal("reach", record.action);
            Assert.Equal("level=3", record.values);
            Assert.Equal("g1", record.groups);
            AssertConfigFields(record);
            Assert.False(string.IsNullOrEmpty(record.init_time));
            Assert.InRange(DateTime.Parse(record.time).ToUniversalTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // A custom event must never arrive on the income route.
            Assert.Empty(server.Received(Income));
        }

        [Fact]
        public void ConfigTakesAUserIdWithoutAnUnderscoreOrNoneAndTrackingGoesOn()
        {
            GiftFireHoseTrack track = Setup();
            GiftFireHoseConfigModel config = new GiftFireHoseConfigModel();
            // The user id "12345" has no underscore, and null is accepted too. Neither call may
            // break tracking afterwards.
            config.user_id = "12345";
            track.Config(config);
            config.user_id = null;
            track.Config(config);

            track.TrackFirstLaunchEvent();
            Assert.Equal("first_launch", Received<GiftFireHoseIncomeRecordModel>(Income, 1).Single().event_name);
        }

        [Fact]
        public void StayTimeKeepsCountingPastTwentyFiveDays()
        {
            // An install time 30 days ago gives 2,592,000,000 ms, which is more than int can hold
            // (2,147,483,647 ms, about 24.9 days). The stay_time check therefore needs values
            // beyond that range.
            PlayerPrefs.SetString("init_time", DateTime.UtcNow.AddDays(-30).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"));
            Setup().TrackChannelConfirmEvent();
            GiftFireHoseCustomEventTrack.Instance.TrackCustomEvent("level_up", "reach", "level=3", "g1");

            long days30 = 30L * 24 * 60 * 60 * 1000;
            Assert.InRange(Received<GiftFireHoseIncomeRecordModel>(Income, 1).Single().stay_time, days30, days30 + 60000);
            Assert.InRange(Received<GiftFireHoseCustomModel>(Custom, 1).Single().stay_time, days30, days30 + 60000);
        }

        [Fact]
        public void UnreachedRecordsStayQueuedAcrossARestartAndGoOutWhenFocusReturns()
        {
            // With the server down the send fails, so the record should stay queued in
            // PlayerPrefs.
            server.Stop();
            Setup().TrackIAPEvent(2.99, "USD", "Gems", "gems_1");
            Assert.True(Engine.RunUntil(() => Queued().Count == 1, Frame));

            // Restart behaves like a relaunch but keeps PlayerPrefs, so the queued record
            // survives.
            Engine.Restart();
            server.Start();
            Setup();
            // Regaining focus must trigger resending of the queue.
            Engine.SendApplicationFocus(true);

            Assert.Equal("gems_1", Received<GiftFireHoseIncomeRecordModel>(Income, 1).Single().product_id);
            Assert.Empty(Queued());
        }

        [Fact]
        public void MoreThanFourPendingGoOutInFullBatchesAndTheRestWaitForTheTimer()
        {
            server.Stop();
            GiftFireHoseTrack track = Setup();
            for (int i = 1; i <= 6; i++)
            {
                track.TrackIAPEvent(i, "USD", "Pack", "pack_" + i);
            }
            Assert.True(Engine.RunUntil(() => Queued().Count == 6, Frame));

            server.Start();
            // A new event sent while the server is up starts a flush. Exactly four records go out,
            // and the remaining three (6 + 1 - 4) stay queued.
            track.TrackIAPEvent(7, "USD", "Pack", "pack_7");
            Received<GiftFireHoseIncomeRecordModel>(Income, 4);
            Settle();
            Assert.Equal(4, server.Received(Income).Count);
            Assert.Equal(3, Queued().Count);

            // A 60-second step lets the timer send the remaining records, so all seven product ids
            // arrive in the end.
            Engine.Step(60f);
            List<GiftFireHoseIncomeRecordModel> records = Received<GiftFireHoseIncomeRecordModel>(Income, 7);
            // Each id has a single digit, so plain string ordering matches the order of Range.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => "pack_" + i), records.Select(r => r.product_id).OrderBy(p => p));
            Assert.Empty(Queued());
        }
    }
}
