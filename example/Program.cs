using System;
using Jalsarix;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part: builds the scene as GameObjects, runs the engine loop, and makes one pass
    /// through the jobs as the rest of the game would call them.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 0.1f;

        public static void Main(string[] args)
        {
            Console.WriteLine("AppConfig: client {0}, platform {1}, package {2}, app id {3}", AppConfig.ClientName, AppConfig.Platform, AppConfig.PackageName, AppConfig.AppId);
            RunScene();
            GameClock.Run();
            Tracking.Run();
            Mediation.Run(args);
        }

        /// <summary>
        /// A "bg" object whose animation ends: its Animator stops, then comes back a random delay later.
        /// </summary>
        private static void RunScene()
        {
            GameObject bg = new GameObject("bg");
            Animator animator = bg.AddComponent<Animator>();
            RandomDelayActive delay = bg.AddComponent<RandomDelayActive>();
            new GameObject("cloud").transform.SetParent(bg.transform);
            GameObject star = new GameObject("star");
            star.transform.SetParent(bg.transform);
            star.SetActive(false);
            Engine.Step(FrameTime);

            delay.OnAnimPlayFinish();
            Console.WriteLine("bg animation finished at {0:F1}s: animator enabled {1}", Time.time, animator.enabled);
            Engine.RunUntil(() => animator.enabled, FrameTime);
            Console.WriteLine("bg animator enabled again at {0:F1}s", Time.time);
        }
    }
}
