// Stand-in for the ad networks: AdMob plug-in (namespace admob), Unity Ads (UnityEngine.Advertisements) and Vungle.
using System;
using UnityEngine;

namespace admob
{
    public enum AdSize { Banner }
    public enum AdPosition { BOTTOM_CENTER }

    public class Admob
    {
        static Admob instance;
        bool interstitialReady;

        public event Action<string, string> bannerEventHandler;

        public static Admob Instance() => instance ??= new Admob();

        public void setTesting(bool testing) => Debug.Log("Admob.setTesting " + testing);

        public void initAdmob(string bannerId, string interstitialId)
        {
            bannerEventHandler = null;
            interstitialReady = false;
            Debug.Log("Admob.initAdmob " + bannerId + " " + interstitialId);
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY) =>
            Debug.Log("Admob.showBannerRelative " + size + " " + position + " " + marginY);

        /// <summary>
        /// Readiness is set the moment loading is requested, so isInterstitialReady turns true at
        /// once; the AdMob plug-in loads the ad over the network, so readiness there comes later or
        /// not at all.
        /// </summary>
        public void loadInterstitial() { interstitialReady = true; Debug.Log("Admob.loadInterstitial"); }

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            Debug.Log("Admob.showInterstitial " + interstitialReady);
            interstitialReady = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static bool adReady = true;
        static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("UnityAds.Initialize " + gameId + " " + testMode);
        }

        public static bool IsReady(string placementId = null) => initialized && adReady;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("UnityAds.Show " + placementId);
            // The result callback runs with Finished before Show returns, whereas Unity Ads
            // reports the result only after the ad has been shown.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

public class AdFinishedEventArgs : EventArgs { }

public static class Vungle
{
    public static bool adReady = true;
    static bool initialized;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    // A fresh start: handlers left from an earlier start are dropped.
    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        initialized = true;
        onAdFinishedEvent = null;
        Debug.Log("Vungle.init " + androidAppId);
    }

    public static bool isAdvertAvailable() => initialized && adReady;

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("Vungle.playAd " + incentivized + " " + orientation);
        // The finished event fires before playAd returns, whereas Vungle raises it only after the
        // ad closes.
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs());
    }
}
