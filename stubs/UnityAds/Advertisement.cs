// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements), written from the
// game's calls. No ad service is here: no ad is ever ready, unless a test's own call to PrepareTestAd makes
// one ready and says how it ends. Show plays it once and hands that result to resultCallback.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowResult? loaded;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        /// <summary>For tests only: makes one ad ready, which ends with the given result.</summary>
        public static void PrepareTestAd(ShowResult result)
        {
            loaded = result;
        }

        public static bool IsReady()
        {
            return loaded != null;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (loaded == null)
                return;
            var result = loaded.Value;
            loaded = null;
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
