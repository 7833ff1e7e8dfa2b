// Stand-ins for the ad and analytics services (Google Mobile Ads, Unity Ads, Vungle, Google
// Analytics): nothing is fetched or shown; each call that would show something prints an "Ad:"
// line, and a video completes at once.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner, MediumRectangle }

    public enum AdPosition { Top, Bottom, Center }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }
        public void LoadAd(AdRequest request) { }
        public void Show() { Console.WriteLine("Ad: banner " + position + " shown"); }
        public void Hide() { Console.WriteLine("Ad: banner " + position + " hidden"); }
    }

    /// <summary>Used once: a shown interstitial loads no other ad.</summary>
    public class InterstitialAd
    {
        bool loaded, shown;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = !shown; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
                return;
            Console.WriteLine("Ad: interstitial");
            loaded = false;
            shown = true;
        }
    }

    public class RewardBasedVideoAd { }

    public class NativeExpressAdView { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>How the next video ends; a test may set it.</summary>
        public static ShowResult outcome = ShowResult.Finished;
        public static void Initialize(string gameId) { initialized = true; }
        /// <summary>
        /// This is true as soon as Initialize runs, whereas Unity Ads reports ready only once an ad
        /// for the placement has loaded; Vungle.isAdvertAvailable below likewise checks only init.
        /// </summary>
        public static bool IsReady() { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad: video " + placementId);
            options.resultCallback(outcome);
        }
    }
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static bool initialized;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static void init(string androidAppId, string iosAppId, string windowsAppId) { initialized = true; }
    public static bool isAdvertAvailable() { return initialized; }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Console.WriteLine("Ad: video Vungle");
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
    }
}

public class GoogleAnalyticsV4
{
    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public void StartSession() { }
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
