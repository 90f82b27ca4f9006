// Stand-in for Unity Ads (UnityEngine.Advertisements): one ad, loaded on Initialize and again after
// each show, serves every placement. Initialisation and show results come on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// Stand-in only: the switch a test sets to make the next load fail.
        /// </summary>
        public static bool FailNextLoad;

        private static bool ready;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            bool loaded = TakeLoad();
            Engine.Post(() =>
            {
                isInitialized = true;
                ready = loaded;
            });
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && ready;
        }

        /// <summary>
        /// Plays the loaded ad to its end (Finished), or fails without one; then loads the next.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool shown = IsReady(placementId);
            ready = false;
            bool loaded = TakeLoad();
            Engine.Post(() =>
            {
                showOptions.resultCallback?.Invoke(shown ? ShowResult.Finished : ShowResult.Failed);
                ready = loaded;
            });
        }

        private static bool TakeLoad()
        {
            bool fail = FailNextLoad;
            FailNextLoad = false;
            return !fail;
        }
    }
}
