// PlayMaker (working replacement): a state: its actions in order and its transitions (event name to state name).
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        public string Name;
        public readonly List<FsmStateAction> Actions = new List<FsmStateAction>();
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();

        public FsmState(string name)
        {
            Name = name;
        }
    }
}
