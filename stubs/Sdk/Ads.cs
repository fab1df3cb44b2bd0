// Stand-ins for the ad SDKs (UnityEngine.Advertisements, Heyzap, ChartboostSDK, UM_AdManager,
// GoogleMobileAdSettings, GADBannerSize). Initialised ads are ready; a shown video ends as
// finished unless a test says otherwise, and the result reaches the callback or listener that
// the code set. Banners and interstitials are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported = true;
        public static bool isInitialized;
        /// <summary>How the next videos end; a test may make them end skipped or failed.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId) { Initialize(gameId, false); }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; Debug.Log("[unity ads] initialised " + gameId); }
        /// <summary>
        /// Ready as soon as Initialize has run, with no loading wait, whereas the Unity Ads SDK is
        /// ready only once an ad has been fetched.
        /// </summary>
        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string placementId) { return isInitialized; }
        public static void Show() { Show(null, null); }
        /// <summary>
        /// The placement is ignored and the callback runs with NextResult before Show returns,
        /// whereas the SDK reports the result only when the video closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[unity ads] video shown, " + NextResult);
            if (options != null && options.resultCallback != null) options.resultCallback(NextResult);
        }
    }
}

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        static bool fetched;
        /// <summary>
        /// Available at once, whereas the Heyzap SDK fetches over the network and becomes available
        /// only later.
        /// </summary>
        public static void Fetch() { fetched = true; }
        public static bool IsAvailable() { return fetched; }
        public static void Show() { fetched = false; Debug.Log("[heyzap] interstitial shown"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool fetched;
        /// <summary>Whether the next videos are watched to the end; a test may say no.</summary>
        public static bool Completes = true;

        public static void Fetch() { fetched = true; }
        public static bool IsAvailable() { return fetched; }
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
        public static void Show()
        {
            fetched = false;
            Debug.Log("[heyzap] rewarded video shown");
            if (listener == null) return;
            listener("show", "default");
            listener(Completes ? "incentivized_result_complete" : "incentivized_result_incomplete", "default");
            listener("hide", "default");
        }
        internal static void Reset() { listener = null; fetched = false; Completes = true; }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

    public static class Chartboost
    {
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        /// <summary>Whether the next rewarded videos are watched to the end; a test may say no.</summary>
        public static bool Completes = true;
        static bool cached;

        public static void setAutoCacheAds(bool auto) { }
        public static void cacheInterstitial(CBLocation location) { }
        /// <summary>
        /// Caches at once and fires didCacheRewardedVideo inside this call, whereas Chartboost
        /// reports the cache only once the download finishes.
        /// </summary>
        public static void cacheRewardedVideo(CBLocation location) { cached = true; if (didCacheRewardedVideo != null) didCacheRewardedVideo(location); }
        public static bool hasRewardedVideo(CBLocation location) { return cached; }
        public static void showInterstitial(CBLocation location) { Debug.Log("[chartboost] interstitial shown at " + location); }
        public static void showMoreApps(CBLocation location) { Debug.Log("[chartboost] more apps shown at " + location); }

        public static void showRewardedVideo(CBLocation location)
        {
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
            Debug.Log("[chartboost] rewarded video shown at " + location);
            // The reward passed is always 100 here, whereas Chartboost passes the amount set for
            // the ad.
            if (Completes) { if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 100); }
            else if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
            if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
        }

        internal static void Reset()
        {
            didCompleteRewardedVideo = null; didCloseRewardedVideo = null; didDismissRewardedVideo = null; didClickRewardedVideo = null;
            didCacheRewardedVideo = null; didFailToLoadRewardedVideo = null; shouldDisplayRewardedVideo = null; Completes = true; cached = false;
        }
    }
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdSettings
{
    public static readonly GoogleMobileAdSettings Instance = new GoogleMobileAdSettings();
    public string Android_BannersUnitId, Android_InterstisialsUnitId, Android_RewardedVideoAdUnitId;
    public string IOS_BannersUnitId, IOS_InterstisialsUnitId, IOS_RewardedVideoAdUnitId;
    public string WP8_BannersUnitId, WP8_InterstisialsUnitId, WP8_RewardedVideoAdUnitId;
}

public static class UM_AdManager
{
    static readonly List<int> banners = new List<int>();
    /// <summary>Banners now on screen.</summary>
    public static readonly HashSet<int> Shown = new HashSet<int>();

    public static void ResetActions() { }
    public static void Init() { Debug.Log("[ads] initialised, banner id " + GoogleMobileAdSettings.Instance.Android_BannersUnitId); }
    public static void StartInterstitialAd() { }
    public static void LoadInterstitialAd() { }
    public static void ShowInterstitialAd() { Debug.Log("[ads] interstitial shown"); }
    /// <summary>
    /// Anchor and size are ignored and nothing is drawn; ids count up from 1 in order of creation.
    /// </summary>
    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size) { banners.Add(banners.Count + 1); return banners.Count; }
    public static void ShowBanner(int id) { if (Shown.Add(id)) Debug.Log("[ads] banner " + id + " shown"); }
    public static void HideBanner(int id) { if (Shown.Remove(id)) Debug.Log("[ads] banner " + id + " hidden"); }
    internal static void Reset() { banners.Clear(); Shown.Clear(); }
}
