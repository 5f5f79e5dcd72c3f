// PlayMaker (working replacement): PlayMakerFSM.BroadcastEvent, the events broadcast kept in order.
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
    }
}
