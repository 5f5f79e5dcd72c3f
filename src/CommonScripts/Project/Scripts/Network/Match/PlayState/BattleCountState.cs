/*
 * Match state whose overrides are all empty: Initialize only runs the base, which calls the empty
 * BindUIEvent and RegisterNetworkEvent hooks.
 */
using UnityEngine;

namespace CALVONOR.Network
{
    public class BattleCountState : IMatchState
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update()
        {

        }

        public override void Terminate()
        {
            
        }

        public override void BindUIEvent()
        {
            
        }

        public override void RegisterNetworkEvent()
        {
            
        }
    }
}
