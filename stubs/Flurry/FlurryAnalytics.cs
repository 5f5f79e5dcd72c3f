// Flurry analytics SDK (analytics, plain stand-in): prints the event it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics : MonoBehaviour
    {
        public void SetDebugLogEnabled(bool enabled) { }

        public void SetUserId(string userId) { }

        public void SetAppVersion(string version) { }

        public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
        {
            Debug.Log("[Flurry] StartSession");
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("[Flurry] " + eventName + " {" + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
