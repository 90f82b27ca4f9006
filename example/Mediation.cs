/*
 * Runs the ad mediation from two JSON configs and prints what each rewarded show gave and what the
 * tracking server received. The configs come from the first two arguments, or else from the Config
 * folder beside the program. The run counts the records the shared Tracking.Server already holds,
 * then steps one frame. It then hooks both show callbacks into the GiftFireHoseTrack singleton and
 * calls Init. Every wait after that is a loop of one-second Engine frames, and the records that
 * arrived are decoded with JsonUtility.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using GiftFireHoseNetwork;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The ad mediation from two JSON configs, its shows tracked with the trackers the tracking part
    /// set up: ShowVideo once more than there are rewarded placements, each time once IsCanShow is
    /// true, printing each result the caller gets, then what the ingestion stand-in received.
    /// </summary>
    internal static class Mediation
    {
        private const float FrameTime = 1f;

        public static void Run(string[] args)
        {
            string rewardJson = File.ReadAllText(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Config", "reward.json"));
            string interstitialJson = File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Config", "interstitial.json"));
            // The records already on the server are counted first, so only the ones this run adds
            // are printed at the end.
            int incomeBefore = Tracking.Server.Received(Tracking.IncomeRoute).Count;
            int customBefore = Tracking.Server.Received(Tracking.CustomRoute).Count;

            AdMediationManager manager = AdMediationManager.Instance;
            // One frame is stepped first so the manager's Start has run before the callbacks are
            // set and Init is called. The tests wire the manager in the same order.
            Engine.Step(FrameTime);
            // Each show reaches the tracker as an ad event, with the platform taken from the
            // adapter's name and the adapter's current placement id.
            manager.VideoShowCallback = (ad, places) => GiftFireHoseTrack.Instance.TrackAdEvent(GiftAdEventNameEnum.rewarded_video_show, Platform(ad), places, ad.GetCurrentPlacementId());
            manager.InterstitialShowCallback = (ad, places) => GiftFireHoseTrack.Instance.TrackAdEvent(GiftAdEventNameEnum.interstitial_show, Platform(ad), places, ad.GetCurrentPlacementId());
            manager.Init(rewardJson, interstitialJson);

            // Counts the global entries that have at least three #-separated parts: FACEBOOK#fb1#2
            // counts, ADMOB#am1 does not. The loop then shows one time more than this count.
            int placements = JsonDocument.Parse(rewardJson).RootElement.GetProperty("placement_config").GetProperty("global")
                .EnumerateArray().Count(entry => entry.GetString().Split('#').Length >= 3);
            for (int i = 1; i <= placements + 1; i++)
            {
                // RunUntil steps one-second frames until IsCanShow is true. A false answer means
                // it gave up, and that round ends without a show.
                if (!Engine.RunUntil(manager.IsCanShow, FrameTime))
                {
                    Console.WriteLine("ShowVideo {0}: nothing can show", i);
                    continue;
                }
                string got = null;
                manager.ShowVideo((result, name, placementId, places) => got = string.Format("{0} from {1}, placement {2}, places {3}", result, name, placementId, places), "example_reward");
                // got is filled by the result callback, which comes some frames after ShowVideo.
                Engine.RunUntil(() => got != null, FrameTime);
                Console.WriteLine("ShowVideo {0} at {1:F0}s: {2}", i, Time.time, got);
                // The player comes back a moment later: the managers ask their networks at most once a second.
                Engine.Run(2, FrameTime);
            }

            // Waits for one new ad event per show round and at least one new custom event before
            // reading the records.
            Engine.RunUntil(() => Tracking.Server.Received(Tracking.IncomeRoute).Count >= incomeBefore + placements + 1 && Tracking.Server.Received(Tracking.CustomRoute).Count > customBefore, FrameTime);
            foreach (string record in Tracking.Server.Received(Tracking.IncomeRoute).Skip(incomeBefore))
            {
                GiftFireHoseIncomeRecordModel ad = JsonUtility.FromJson<GiftFireHoseIncomeRecordModel>(record);
                Console.WriteLine("ingestion {0} received {1} {2} {3} {4}", Tracking.IncomeRoute, ad.event_name, ad.ad_platform, ad.placement_id, ad.placement_key);
            }
            foreach (string record in Tracking.Server.Received(Tracking.CustomRoute).Skip(customBefore))
            {
                GiftFireHoseCustomModel custom = JsonUtility.FromJson<GiftFireHoseCustomModel>(record);
                Console.WriteLine("ingestion {0} received {1} {2} {3}", Tracking.CustomRoute, custom.event_name, custom.action, custom.values);
            }
        }

        private static GiftAdPlatformNameEnum Platform(AdBase ad)
        {
            // The adapter name must equal a member of GiftAdPlatformNameEnum, such as FACEBOOK;
            // otherwise Enum.Parse throws an ArgumentException.
            return (GiftAdPlatformNameEnum)Enum.Parse(typeof(GiftAdPlatformNameEnum), ad.GetName());
        }
    }
}
