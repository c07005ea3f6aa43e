// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service that is not rebuilt: once
// initialized a rewarded placement is always ready, and Show reports the ad as watched to the end, on the
// next frame (when the player has watched it).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }
        public static bool testMode { get; private set; }
        /// <summary>Stand-in only: the placements shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();
        public static void Initialize(string gameId) => Initialize(gameId, false);
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; Advertisement.testMode = testMode; }
        public static bool IsReady() => isInitialized;
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show() => Show("video", null);
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(ShowOptions options) => Show("video", options);
        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId)) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            Shown.Add(placementId);
            isShowing = true;
            Engine.Later(() => { isShowing = false; options?.resultCallback?.Invoke(ShowResult.Finished); });
        }
        /// <summary>Stand-in only: back to a fresh, uninitialized SDK.</summary>
        public static void Reset() { isInitialized = false; Shown.Clear(); }
    }
}
