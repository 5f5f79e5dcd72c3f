// Tune attribution SDK (analytics, plain stand-in): prints the call.
using UnityEngine;

namespace TuneSDK
{
    public static class Tune
    {
        public static void Init(string advertiserId, string conversionKey) { Debug.Log("[Tune] init " + advertiserId); }
        public static void MeasureSession() { Debug.Log("[Tune] session"); }
    }
}
