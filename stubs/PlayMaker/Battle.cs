// PlayMaker (working replacement): PlayMakerFSM.BroadcastEvent, delivered to every FSM present; the events broadcast kept in order.
using System.Collections.Generic;
using UnityEngine;

public partial class PlayMakerFSM : MonoBehaviour
{
    /// <summary>The events broadcast so far (stand-in only).</summary>
    public static readonly List<string> Broadcasts = new List<string>();

    public static void BroadcastEvent(string fsmEventName)
    {
        Broadcasts.Add(fsmEventName);
        Debug.Log("[PlayMaker] " + fsmEventName);
        foreach (var fsm in FindObjectsOfType<PlayMakerFSM>()) fsm.SendEvent(fsmEventName);
    }
}
