// PlayMaker (working replacement): the state machine: the start state, global transitions, entering states, updating their actions, FINISHED when all are done.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        public const string FinishedEvent = "FINISHED";

        public string Name = "FSM";
        public string StartState;
        public GameObject GameObject;
        public readonly List<FsmState> States = new List<FsmState>();
        public readonly Dictionary<string, string> GlobalTransitions = new Dictionary<string, string>();

        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState == null ? null : ActiveState.Name; } }

        bool finishSent;

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState(name);
            foreach (var action in actions)
            {
                action.Fsm = this;
                action.State = state;
                state.Actions.Add(action);
            }
            States.Add(state);
            if (StartState == null) StartState = name;
            return state;
        }

        public FsmState GetState(string name)
        {
            return States.Find(s => s.Name == name);
        }

        public void Start()
        {
            SetState(StartState);
        }

        public void Event(string eventName)
        {
            string target;
            if (ActiveState != null && ActiveState.Transitions.TryGetValue(eventName, out target)) SetState(target);
            else if (GlobalTransitions.TryGetValue(eventName, out target)) SetState(target);
        }

        public void SetState(string name)
        {
            var state = GetState(name);
            if (ActiveState != null)
            {
                foreach (var action in ActiveState.Actions) action.OnExit();
            }
            ActiveState = state;
            finishSent = false;
            Debug.Log("[PlayMaker] " + Name + ": " + name);
            foreach (var action in state.Actions) action.Finished = false;
            foreach (var action in state.Actions)
            {
                action.OnEnter();
                if (ActiveState != state) return;
            }
            CheckFinished();
        }

        public void Update()
        {
            var state = ActiveState;
            if (state == null) return;
            foreach (var action in state.Actions)
            {
                if (action.Finished) continue;
                action.OnUpdate();
                if (ActiveState != state) return;
            }
            CheckFinished();
        }

        void CheckFinished()
        {
            if (finishSent || ActiveState.Actions.Exists(a => !a.Finished)) return;
            finishSent = true;
            Event(FinishedEvent);
        }
    }
}
