// Heyzap ads SDK (ads, plain stand-in): started, but no ad is ever available.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options) { Debug.Log("[Heyzap] started"); }
        public static void ShowMediationTestSuite() { }
    }

    public static class HZInterstitialAd
    {
        public static void Show() { }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static void Fetch() { }
        public static bool IsAvailable() { return false; }
        public static void SetDisplayListener(AdDisplayListener listener) { }
        public static void Show() { }
    }
}
