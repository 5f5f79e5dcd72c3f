/*
 * Reports analytics events as Unity Analytics custom events. Initalize replaces apiKey with the
 * library's unity_analytics key unless forceLocalKey is set. SendData serializes the payload with
 * JsonUtility, reparses it with MiniJSON and sends a dictionary led by player_id, revision,
 * bundleId and test.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using com.cooladata.tracking.sdk.unity;
using GA.Analytic;
using MiniJSON;
using UnityEngine;

public class AnalyticSystemUnity : AnalatyicSystem
{
    public string apiKey;
    public string secretKey;
    public bool forceLocalKey = false;
    public bool reportCrashResult = true;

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
            apiKey = MonoSingleton<ApiKeyLibrary>.Get.GetKey("unity_analytics");
        }
    }

    public override void SendData(string eventID, object data)
    {
        if (!analyticActive)
            return;

        string json = JsonUtility.ToJson(data);

        if(debug)
        Debug.LogFormat("Sending event[{0}] data[{1}] to Flurry ", eventID, json);

        Dictionary<string, object> tempD = Json.Deserialize(json) as Dictionary<string, object>;
        Dictionary<string, object> parms = new Dictionary<string, object>();

        parms.Add("player_id" , GA.PlayerCloud.GetPlayerID());
        parms.Add("revision", Application.version);
        parms.Add("bundleId", Application.identifier);
        // Here test carries ReleaseState as text, unlike the CoolaData system, which sends it as a
        // number.
        parms.Add("test" , AnalyicEventTrigger.ReleaseState.ToString());
        foreach(KeyValuePair<string,object> s in tempD)
        {
            // Payload values are turned into strings and cannot replace the four fixed entries.
            if (!parms.ContainsKey(s.Key))
                parms.Add(s.Key, s.Value.ToString());
        }
        UnityEngine.Analytics.Analytics.CustomEvent(eventID, parms);
}
}
