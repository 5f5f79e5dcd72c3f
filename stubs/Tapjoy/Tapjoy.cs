// Tapjoy offers SDK (ads, plain stand-in): never connected; placements have no content, so no offer is shown and no purchase is requested.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static bool IsConnected { get { return false; } }

        public static void Connect(string sdkKey) { Debug.Log("[Tapjoy] connect: no connection"); }

        public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
        {
            Debug.Log("[Tapjoy] purchase " + productId + " " + productPrice + " " + currencyCode);
        }
    }

    public class TJActionRequest { }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;

        public string Name { get; private set; }

        public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement { Name = placementName }; }

        public void RequestContent() { }
        public bool IsContentReady() { return false; }
        public bool IsContentAvailable() { return false; }
        public void ShowContent() { Debug.Log("[Tapjoy] no content to show for " + Name); }
    }
}
