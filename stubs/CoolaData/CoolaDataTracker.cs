// CoolaData Unity SDK (analytics, plain stand-in): prints the event it is given.
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace com.cooladata.tracking.sdk.unity
{
    public class CoolaDataTracker
    {
        static readonly CoolaDataTracker instance = new CoolaDataTracker();

        public static CoolaDataTracker getInstance() { return instance; }

        public void setup(string appKey, string serviceEndPoint, string userId)
        {
            UnityEngine.Debug.Log("[CoolaData] setup user " + userId);
        }

        public void trackEvent(string eventName, Dictionary<string, JSONValue> eventProperties)
        {
            UnityEngine.Debug.Log("[CoolaData] " + eventName + " {" + string.Join(",", eventProperties.Select(p => "\"" + p.Key + "\":" + p.Value)) + "}");
        }
    }
}
