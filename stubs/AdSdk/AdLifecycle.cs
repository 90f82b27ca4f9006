// Shared by the Audience Network and Google Mobile Ads stand-ins: one ad's load and show. It stands
// in for nothing itself.
using System;
using UnityEngine;

namespace AdSdk
{
    /// <summary>
    /// A load ends in loaded or failed; a show plays the loaded ad to its end. Every event comes on a
    /// later frame, and none once the ad is destroyed or no longer alive.
    /// </summary>
    internal class AdLifecycle
    {
        private readonly Func<bool> alive;
        private bool loaded;
        private bool destroyed;

        public AdLifecycle(Func<bool> alive)
        {
            this.alive = alive;
        }

        public void Load(bool fail, Action didLoad, Action didFail)
        {
            Raise(() =>
            {
                if (fail)
                {
                    didFail();
                    return;
                }
                loaded = true;
                didLoad();
            });
        }

        public void Show(Action played, Action noAd)
        {
            Raise(() =>
            {
                if (!loaded)
                {
                    noAd();
                    return;
                }
                loaded = false;
                played();
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }

        private void Raise(Action raise)
        {
            Engine.Post(() =>
            {
                if (!destroyed && alive())
                {
                    raise();
                }
            });
        }
    }
}
