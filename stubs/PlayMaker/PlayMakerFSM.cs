// PlayMaker (working replacement): the component that runs an Fsm: starts it on Start, updates its actions each frame, takes events; BroadcastEvent delivers to every FSM present and keeps the events broadcast in order.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    /// <summary>The events broadcast so far (stand-in only).</summary>
    public static readonly List<string> Broadcasts = new List<string>();

    public Fsm Fsm = new Fsm();

    public string ActiveStateName { get { return Fsm.ActiveStateName; } }

    public static void BroadcastEvent(string fsmEventName)
    {
        Broadcasts.Add(fsmEventName);
        Debug.Log("[PlayMaker] " + fsmEventName);
        foreach (var fsm in FindObjectsOfType<PlayMakerFSM>()) fsm.SendEvent(fsmEventName);
    }

    void Start()
    {
        Fsm.GameObject = gameObject;
        Fsm.Start();
    }

    void Update()
    {
        Fsm.Update();
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }
}
