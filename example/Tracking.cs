using System;
using GiftFireHoseNetwork;
using Ingestion;
using Jalsarix;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The tracking part: points both trackers at the ingestion stand-in, tracks first launch,
    /// channel confirm, an IAP and a custom event, and prints the records as the stand-in got them.
    /// </summary>
    internal static class Tracking
    {
        public const string IncomeRoute = "/in-app-liquidate";
        public const string CustomRoute = "/in-app-behavior";

        /// <summary>
        /// The ingestion stand-in; it keeps running for the later parts of the example.
        /// </summary>
        public static IngestionServer Server { get; private set; }

        public static void Run()
        {
            // A fresh install, so that first launch and channel confirm are recorded on every run.
            PlayerPrefs.DeleteAll();
            Server = new IngestionServer();
            Server.Start();

            GiftFireHoseTrack track = GiftFireHoseTrack.Instance;
            GiftFireHoseCustomEventTrack custom = GiftFireHoseCustomEventTrack.Instance;
            GiftFireHoseAPIBaseInfo info = new GiftFireHoseAPIBaseInfo();
            info.gift_fire_hose_domain_development = Server.Url;
            info.gift_fire_hose_domain_production = Server.Url;
            info.gift_fire_hose_ad_event_route = IncomeRoute;
            info.gift_fire_hose_custom_event_route = CustomRoute;
            GiftFireHoseAPIBaseHelper.Instance.ConfigAPIBaseInfo(info);

            GiftFireHoseConfigModel config = new GiftFireHoseConfigModel();
            config.app_name = AppConfig.ClientName;
            config.bundle_id = AppConfig.PackageName;
            config.app_version = "1.0.0";
            config.country_code = "US";
            config.user_id = "guest_1001";
            config.android_id = "android-0001";
            config.in_debug_mode = true;
            track.Config(config);
            custom.Config(config);

            track.TrackFirstLaunchEvent();
            track.TrackChannelConfirmEvent();
            track.TrackIAPEvent(4.99, "USD", "Gem Pack", "gem_pack_1");
            custom.TrackCustomEvent("level_up", "reach", "level=2");
            Engine.RunUntil(() => Server.Received(IncomeRoute).Count >= 3 && Server.Received(CustomRoute).Count >= 1, Program.FrameTime);

            foreach (string route in new[] { IncomeRoute, CustomRoute })
            {
                foreach (string record in Server.Received(route))
                {
                    Console.WriteLine("ingestion {0} received {1}", route, record);
                }
            }
        }
    }
}
