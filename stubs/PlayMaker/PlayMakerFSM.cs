// PlayMaker (working replacement): the component that runs an Fsm: starts it on Start, updates its actions each frame, takes events.
using HutongGames.PlayMaker;
using UnityEngine;

public partial class PlayMakerFSM : MonoBehaviour
{
    public Fsm Fsm = new Fsm();

    public string ActiveStateName { get { return Fsm.ActiveStateName; } }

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
