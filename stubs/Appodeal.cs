// Stand-in for the Appodeal ads plug-in (AppodealAds.Unity.Api.Appodeal and the listener
// interfaces), the ad service: initialize loads the ad types asked for, and show on a loaded ad
// calls the listener in the order a real network does. No network; a test may turn loading off
// or close a rewarded video early.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        /// <summary>Stand-in only: while false, no ad loads (no fill).</summary>
        public static bool loadingEnabled = true;

        /// <summary>Stand-in only: while false, the viewer closes a rewarded video before its end.</summary>
        public static bool watchToEnd = true;

        static int s_types;
        static IInterstitialAdListener s_interstitial;
        static IRewardedVideoAdListener s_rewarded;

        internal static void Reset()
        {
            loadingEnabled = true;
            watchToEnd = true;
            s_types = 0;
            s_interstitial = null;
            s_rewarded = null;
        }

        public static void setTesting(bool test) { }
        public static void disableLocationPermissionCheck() { }
        public static void initialize(string appKey, int adTypes) { s_types |= adTypes; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { s_interstitial = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { s_rewarded = listener; }

        public static bool isLoaded(int adTypes) { return loadingEnabled && (s_types & adTypes) == adTypes; }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            if (adTypes == INTERSTITIAL)
            {
                Host.Print("ad shown: interstitial");
                if (s_interstitial != null)
                {
                    s_interstitial.onInterstitialShown();
                    s_interstitial.onInterstitialClosed();
                }
            }
            else
            {
                Host.Print("ad shown: rewarded video");
                if (s_rewarded != null)
                {
                    s_rewarded.onRewardedVideoShown();
                    if (watchToEnd)
                    {
                        s_rewarded.onRewardedVideoFinished(1, "reward");
                    }
                    s_rewarded.onRewardedVideoClosed(watchToEnd);
                }
            }
            return true;
        }
    }
}
