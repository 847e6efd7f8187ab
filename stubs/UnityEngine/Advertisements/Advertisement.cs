// Stand-in for Unity Ads: supported, ready after Initialize; Show plays nothing, prints a line, and answers Finished on the next frame (printed too).
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public enum DebugLevel { ERROR }

        public static DebugLevel debugLevel { get; set; }
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: showing an ad");
            var shownAt = Time.frameCount;
            Action answer = null;
            answer = () =>
            {
                if (Time.frameCount == shownAt) return;
                EngineHost.FrameUpdated -= answer;
                Debug.Log("Unity Ads: the ad answers " + ShowResult.Finished);
                showOptions?.resultCallback?.Invoke(ShowResult.Finished);
            };
            EngineHost.FrameUpdated += answer;
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
