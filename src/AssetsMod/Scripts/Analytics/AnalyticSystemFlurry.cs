/*
 * Sends analytics events to Flurry. Initalize takes the iOS and Android keys from ApiKeyLibrary
 * unless forceLocalKey keeps the inspector values. After setting debug logging, the user id and
 * the app version, it starts a session only when both keys are non-empty. SendData serializes the
 * payload with JsonUtility, reparses it with MiniJSON and sends string-valued parameters.
 */
using System.Collections.Generic;
using GA;
using GA.Analytic;
using KHD;
using MiniJSON;
using UnityEngine;

public class AnalyticSystemFlurry : AnalatyicSystem
{
 public bool reportCrashResult = true;
    public string androidApiKey;
    public string iosApiKey;
    public bool forceLocalKey = false;

    bool debug = false;
    // Use this for initialization
    override protected void Start()
    {
        base.Start();
    }


    public override void Initalize(string userId)
    {
        if(!analyticActive)
        return;

        if (!forceLocalKey)
        {

            iosApiKey = MonoSingleton<ApiKeyLibrary>.Get.GetKey("flurry_ios");
            androidApiKey = MonoSingleton<ApiKeyLibrary>.Get.GetKey("flurry_and");
            if (debug)
                Debug.LogFormat("iosKey set[{0}], androidKey set[{1}]", !string.IsNullOrEmpty(iosApiKey), !string.IsNullOrEmpty(androidApiKey));
        }

        if (string.IsNullOrEmpty(iosApiKey) || string.IsNullOrEmpty(androidApiKey))
            return;

        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetDebugLogEnabled(debug);
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetUserId(userId);
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetAppVersion(MonoSingleton<GameManager>.Get.clientVersion);
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.StartSession(iosApiKey, androidApiKey, reportCrashResult);
    }

    public override void SendData(string eventID, object data)
    {
        if (!analyticActive)
            return;

        string json = JsonUtility.ToJson(data);

        Dictionary<string, object> tempD = Json.Deserialize(json) as Dictionary<string, object>;
        Dictionary<string, string> parms = new Dictionary<string, string>();
        parms.Add("test" , AnalyicEventTrigger.ReleaseState.ToString());
        // fCount starts at 1 to count test, and the post-increment check admits a field only while
        // the count is below 10. So at most nine payload fields are added and the map holds at
        // most ten entries: with twelve fields, fields one to nine in enumeration order are added
        // and fields ten to twelve are dropped.
        int fCount = parms.Count;
        foreach (KeyValuePair<string, object> s in tempD)
        {
            // A name already present, which here can only be test, is neither added nor counted
            // against the limit.
            if (!parms.ContainsKey(s.Key))
            {
                if (fCount++ < 10)
                    parms.Add(s.Key, s.Value.ToString());
            }
        }

        if(debug)
        Debug.LogFormat("FlurryLog: Sending event[{0}] data[{1}]" , eventID, LitJson.JsonMapper.ToJson(parms));
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters(eventID , parms);
    }
}
