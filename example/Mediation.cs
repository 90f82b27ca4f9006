using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The ad mediation from two JSON configs: ShowVideo once more than there are rewarded
    /// placements, each time once IsCanShow is true, printing each result the caller gets.
    /// </summary>
    internal static class Mediation
    {
        private const float FrameTime = 1f;

        public static void Run(string[] args)
        {
            string rewardJson = File.ReadAllText(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Config", "reward.json"));
            string interstitialJson = File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Config", "interstitial.json"));

            AdMediationManager manager = AdMediationManager.Instance;
            Engine.Step(FrameTime);
            manager.Init(rewardJson, interstitialJson);

            int placements = JsonDocument.Parse(rewardJson).RootElement.GetProperty("placement_config").GetProperty("global")
                .EnumerateArray().Count(entry => entry.GetString().Split('#').Length >= 3);
            for (int i = 1; i <= placements + 1; i++)
            {
                if (!Engine.RunUntil(manager.IsCanShow, FrameTime))
                {
                    Console.WriteLine("ShowVideo {0}: nothing can show", i);
                    continue;
                }
                string got = null;
                manager.ShowVideo((result, name, placementId, places) => got = string.Format("{0} from {1}, placement {2}, places {3}", result, name, placementId, places), "example_reward");
                Engine.RunUntil(() => got != null, FrameTime);
                Console.WriteLine("ShowVideo {0} at {1:F0}s: {2}", i, Time.time, got);
            }
        }
    }
}
