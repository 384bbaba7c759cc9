// Stand-in for Unity Ads (UnityEngine.Advertisements): initialises and has an ad loaded at once;
// Show prints and reports the result, a finished view unless a test sets another one.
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
        /// <summary>Test hook: the result the next shows report.</summary>
        public static ShowResult TestResult = ShowResult.Finished;

        /// <summary>Test hook: false makes every placement not ready.</summary>
        public static bool TestAvailable = true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("[Unity Ads] initialized, game id " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && TestAvailable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (IsReady(placementId) == false)
            {
                Debug.Log("[Unity Ads] " + placementId + " is not ready");
                return;
            }

            ShowResult result = TestResult;
            Debug.Log("[Unity Ads] showing " + placementId + ": " + result);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
