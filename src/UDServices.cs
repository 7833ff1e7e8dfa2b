/*
 * Holds ads and analytics behind static methods that any script can call. Start must run first, on
 * a persistent object. It creates the shared AdRequest, three banners that are loaded and then
 * hidden, and an interstitial, and it starts Unity Ads and Vungle. Until then the static fields
 * are null. For a rewarded ad, the caller first sets CallbackGO and CallbackFunction. A finished
 * view then calls that method with true, and both fields are cleared. NoAdsActivated blocks banner
 * and interstitial showing, but it does not block hiding or videos.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class UDServices : MonoBehaviour
{
    [Header("Google Mobile Ads")]
    public string BannerID;
    public string InterstitialID;

    /// <summary>
    /// These are static and shared by every caller. Start fills them, and a second instance's Start
    /// would replace them.
    /// </summary>
    public static BannerView BannerTop, BannerBottom, BannerRect;
    public static InterstitialAd Interstitial;
    public static RewardBasedVideoAd rewardedVideo;
    public static NativeExpressAdView NativeBannerTop;
    public static GoogleAnalyticsV4 googleAnalytics;
    public static AdRequest request;
    [HideInInspector]
    public static string CallbackFunction;
    public static GameObject CallbackGO;

    void Start()
    {
        // The object survives scene loads, so the Vungle subscription made below stays in place.
        DontDestroyOnLoad(gameObject);
        GoogleAnalyticsV4.instance.StartSession();
        request = new AdRequest.Builder().Build();

        // Each banner is loaded and then hidden at once, so the later Show calls only reveal an ad
        // that has already been requested.
        BannerTop = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);
        BannerBottom = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
        BannerRect = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.MediumRectangle, AdPosition.Center);
        BannerTop.LoadAd(request);
        BannerTop.Hide();
        BannerBottom.LoadAd(request);
        BannerBottom.Hide();
        BannerRect.LoadAd(request);
        BannerRect.Hide();

        Interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        Interstitial.LoadAd(request);

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        Vungle.init("YOUR_VUNGLE_APP_ID", string.Empty, string.Empty);
        // The handler reacts only to completed views while a CallbackFunction is set. Otherwise
        // the pending callback is kept.
        Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
    }

    private void Vungle_onAdFinishedEvent(AdFinishedEventArgs obj)
    {
        // A Vungle reward is sent only for a full view, and the callback is cleared afterwards so
        // it fires once.
        if(obj.IsCompletedView && !string.IsNullOrEmpty(CallbackFunction))
        {
            CallbackGO.SendMessage(CallbackFunction, obj.IsCompletedView);
            CallbackFunction = string.Empty ;
            CallbackGO = null;
        }
    }

    public static void TrackGAEvent(string category, string action, string label, int value)
    {
        // Sends one event to Google Analytics. The value carries a number such as the play count.
        GoogleAnalyticsV4.instance.LogEvent(category, action, label, value);

    }

    public static void ShowUnityVideoAd()
    {
        // Range(0, 5) returns 0 to 4. A roll of 3 or 4 (2 in 5) tries Vungle first, and any other
        // roll tries Unity Ads first. The Unity Ads result callbacks here are empty, so only the
        // Vungle handler can deliver a reward message.
        int roll = UnityEngine.Random.Range(0, 5);
        if(roll > 2)
        {
            if (Vungle.isAdvertAvailable())
            {
                Dictionary<string, object> options = new Dictionary<string, object>();
                options["incentivized"] = true;
                Vungle.playAdWithOptions(options);
            }
            else if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new ShowOptions
                {
                    resultCallback = result =>
                    {
                    }
                });
            }
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                }
            });
        }
        else if (Vungle.isAdvertAvailable())
        {
            Dictionary<string, object> options = new Dictionary<string, object>();
            options["incentivized"] = true;
            Vungle.playAdWithOptions(options);
        }
    }

    public static void ShowRewardedAd()
    {
        // The preference is the reverse of ShowUnityVideoAd: a roll of 3 or 4 tries Unity Ads
        // first, and 0 to 2 tries Vungle first. If neither network is ready, nothing plays and the
        // callback stays set.
        int roll = UnityEngine.Random.Range(0, 5);
        if (roll > 2)
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new ShowOptions
                {
                    resultCallback = result =>
                    {
                        // CallbackGO and CallbackFunction must be set before this runs, or
                        // SendMessage is called on null. Only a finished view grants the reward,
                        // and the callback is cleared so it fires once.
                        if (result == ShowResult.Finished)
                            CallbackGO.SendMessage(CallbackFunction, true);
                        CallbackFunction = string.Empty;
                        CallbackGO = null;
                    }
                });

            }
            else if (Vungle.isAdvertAvailable())
            {
                Dictionary<string, object> options = new Dictionary<string, object>();
                options["incentivized"] = true;
                Vungle.playAdWithOptions(options);
            }
        }
        else if (Vungle.isAdvertAvailable())
        {
            // A Vungle reward arrives later through Vungle_onAdFinishedEvent, not here.
            Dictionary<string, object> options = new Dictionary<string, object>();
            options["incentivized"] = true;
            Vungle.playAdWithOptions(options);
        }
        else if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                        CallbackGO.SendMessage(CallbackFunction, true);
                    CallbackFunction = string.Empty;
                    CallbackGO = null;
                }
            });
        }
    }

    public static void ShowBannerTop()
    {
        // Banners are shown only when ads have not been switched off.
        if (!GameConstant.NoAdsActivated)
        {
            BannerTop.Show();
        }
    }

    public static void ShowBannerBottom()
    {
        if (!GameConstant.NoAdsActivated)
        {
            BannerBottom.Show();
        }
    }

    /// <summary>
    /// Hiding ignores NoAdsActivated, so banners can always be taken down.
    /// </summary>
    public static void HideBannerTop()
    {
        BannerTop.Hide();
    }

    public static void HideBannerBottom()
    {
        BannerBottom.Hide();
    }

    public static void HideAllBanners()
    {
        BannerTop.Hide();
        BannerBottom.Hide();
    }

    public static void ShowInterstitial()
    {
        if (!GameConstant.NoAdsActivated)
        {
            // An interstitial shows once, so a loaded one is shown and replaced, and the next one
            // is requested for the following call.
            if (Interstitial.IsLoaded())
            {
                Interstitial.Show();
                Interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
            }
            // This runs whether or not an ad was shown. A call made while nothing is loaded
            // therefore sends a new load request.
            Interstitial.LoadAd(request);
        }
    }

    public static void ShowNativeBanner()
    {
    }

    public static void HideNativeBanner()
    {
    }

    /// <summary>
    /// Shows the medium rectangle created in the centre, under the same NoAdsActivated check as the
    /// banners.
    /// </summary>
    public static void ShowNativeRect()
    {
        if (!GameConstant.NoAdsActivated)
        {
            BannerRect.Show();
        }
    }

    public static void HideNativeRect()
    {
        BannerRect.Hide();
    }
}
