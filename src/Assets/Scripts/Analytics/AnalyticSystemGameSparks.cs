/*
 * Sends analytics events to GameSparks as analytics requests. Initalize does no setup beyond the
 * analyticActive check. SendData serializes the payload with JsonUtility, reparses it with
 * MiniJSON and builds a parameter dictionary headed by player_id, revision and bundleId.
 */
using Boomlagoon.JSON;
using com.cooladata.tracking.sdk.unity;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GA.Analytic;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticSystemGameSparks : AnalatyicSystem
{
    bool debug = false;
    // Use this for initialization
    override protected void Start()
    {
        base.Start();
    }


    public override void Initalize(string userId)
    {
        if (!analyticActive)
            return;
    }

    public override void SendData(string eventID, object data)
    {
        if (!analyticActive)
            return;

        string json = JsonUtility.ToJson(data);

        if (debug)
            Debug.LogFormat("Sending event[{0}] data[{1}] to Flurry ", eventID, json);

        Dictionary<string, object> tempD = Json.Deserialize(json) as Dictionary<string, object>;
        Dictionary<string, object> parms = new Dictionary<string, object>();

        parms.Add("player_id", GA.PlayerCloud.GetPlayerID());
        parms.Add("revision", Application.version);
        parms.Add("bundleId", Application.identifier);
        foreach (KeyValuePair<string, object> s in tempD)
        {
            // Every field value is sent as its ToString text, so numbers arrive as strings. Fields
            // that share a name with the fixed parameters are skipped.
            if (!parms.ContainsKey(s.Key))
                parms.Add(s.Key, s.Value.ToString());

        }

        // The request is marked durable for the GameSparks SDK to handle, and the response
        // callback is empty, so the result of the send is not checked here.
        new AnalyticsRequest()
          .SetKey(eventID)
          .SetData(new GSRequestData(parms))
          .SetDurable(true)
          .Send(delegate (AnalyticsResponse response)
          {

          });
    }
}
