// Stand-in for Unity Ads (UnityEngine.Advertisements) with no ad network behind it. No ad is ever
// ready or finished: IsReady is false and Show reports Failed. The one exception is
// Initialize(gameId, testMode: true), after which IsReady is true and Show reports Finished; only
// a test's own code may make that call (the game must never pass testMode = true).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool testMode;

        public static bool isInitialized { get; private set; }

        /// <summary>Each call replaces the previous mode, so a test can switch test mode off again.</summary>
        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Advertisement.testMode = testMode;
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized && testMode;
        }

        /// <summary>Reports the result at once (no ad is shown).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
