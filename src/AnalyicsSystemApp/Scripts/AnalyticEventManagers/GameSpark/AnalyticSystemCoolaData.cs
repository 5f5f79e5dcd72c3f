/*
 * Forwards analytics events to the CoolaData tracker. Initalize takes the key from ApiKeyLibrary,
 * or the inspector appKey when the library returns none or forceLocalKey is set, and sets up the
 * tracker singleton with the endpoint and user id. SendData turns any serializable payload into
 * CoolaData parameters: it serializes the payload with JsonUtility, reparses it into a dictionary
 * with MiniJSON, then copies each field after a fixed set of identifying parameters. Both methods
 * return at once while analyticActive is false.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using com.cooladata.tracking.sdk.unity;
using MiniJSON;
using UnityEngine;
using System;
using GA.Analytic;

public class AnalyticSystemCoolaData : AnalatyicSystem
{
	public string appKey;
	public string serviceEndPoint;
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

        string key = MonoSingleton<ApiKeyLibrary>.Get.GetKey("cooladata");
        if (string.IsNullOrEmpty(key) || forceLocalKey)
            key = appKey;

        if(debug)
        Debug.LogFormat("Connecting to CoolaData at[{0}] as user[{1}]", serviceEndPoint, userId);
        CoolaDataTracker.getInstance().setup(key, serviceEndPoint, userId);
    }

    public override void SendData(string eventID, object data)
    {
        if (!analyticActive)
            return;

        string json = JsonUtility.ToJson(data);

        if(debug)
        Debug.LogFormat("Sending event[{0}] data[{1}] to cooladata ", eventID, json);


        // The fixed parameters go in first, and every copy below checks ContainsKey, so a payload
        // field named player_id, revision, bundleId or test is dropped rather than overwriting
        // them.
        Dictionary<string, object> tempD = Json.Deserialize(json) as Dictionary<string, object>;
        Dictionary<string, JSONValue> parms = new Dictionary<string, JSONValue>();

        parms.Add("player_id" , GA.PlayerCloud.GetPlayerID());
        parms.Add("revision", Application.version);
        parms.Add("bundleId", Application.identifier);
        // ReleaseState is cast to double so the test flag reaches CoolaData as a number, not as
        // text.
        parms.Add("test" , (double)AnalyicEventTrigger.ReleaseState);

        foreach(KeyValuePair<string,object> s in tempD)
        {
            // Int32 and Int64 values become numeric JSONValues through double, so a current_gold
            // of 150 is sent as the number 150; every other value type is sent as its ToString
            // text.
            if(s.Value.GetType().ToString() == "System.Int32")
            {
                if (!parms.ContainsKey(s.Key))
                    parms.Add(s.Key, new JSONValue((double)Convert.ToInt32(s.Value)));
            }
            else if(s.Value.GetType().ToString() == "System.Int64")
            {
                if (!parms.ContainsKey(s.Key))
                    parms.Add(s.Key, new JSONValue((double)Convert.ToInt64(s.Value)));
            }
            else
            {
                if (!parms.ContainsKey(s.Key))
                    parms.Add(s.Key, new JSONValue(s.Value.ToString()));
            }
        }

        CoolaDataTracker.getInstance().trackEvent(eventID, parms);
    }
}
