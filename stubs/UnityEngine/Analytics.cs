// Unity Analytics (UnityEngine.Analytics; analytics, plain stand-in): prints the event it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[UnityAnalytics] " + customEventName + " {" + string.Join(",", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("[UnityAnalytics] transaction " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }
    }
}
