/*
 * Abstract base for match states: subclasses supply Update, Terminate and two hooks, and
 * Initialize calls BindUIEvent before RegisterNetworkEvent.
 */
using UnityEngine;

namespace CALVONOR
{
    public abstract class IMatchState
    {
        public abstract void Terminate();
        public abstract void Update();
        public abstract void BindUIEvent();
        public abstract void RegisterNetworkEvent();

        public MatchState currState;

        public virtual void Initialize()
        {
            BindUIEvent();
            RegisterNetworkEvent();
        }
    }
}
