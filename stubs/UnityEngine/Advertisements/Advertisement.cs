// Stand-in for Unity Ads: supported, ready after Initialize; Show plays nothing, prints a line, and answers Finished on the next frame (printed too), or once a test's TestVideoSeconds have passed.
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

        /// <summary>Tests only: how long the video plays (unscaled seconds) before it answers; 0, the next frame.</summary>
        public static float TestVideoSeconds;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: showing an ad");
            var shownAt = Time.frameCount;
            var endsAt = Time.unscaledTime + TestVideoSeconds;
            Action answer = null;
            answer = () =>
            {
                if (Time.frameCount == shownAt || Time.unscaledTime < endsAt) return;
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
