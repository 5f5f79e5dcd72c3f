/*
 * Runs the active match phase. On construction it gives each room player a battle id from the
 * scene's mount spawner, in ascending player ID order, and records each (player ID, battle ID)
 * pair in BattleSceneManager. It then builds an in-battle state and a mount-selection state. The
 * scene's Init, Update and Exit pass through to both states together.
 */
using System.Collections.Generic;
using System.Linq;
using GA.Network;
using UnityEngine;
using CALVONOR;

namespace GA
{
    public class BattleScene : IScene
    {
        private List<IMatchState> battleStates;
        private TimeCountKeeper countdownKeeper;

        /// <summary>
        /// time is the server countdown, multiplied by 1000 for the keeper, so 5 becomes 5000.
        /// </summary>
        public BattleScene(int time)
        {
            Name = "BattleScene";
            // Battle ids are assigned first because mount selection later looks up the local
            // player's spawn position by BattleId.
            this.AssignPlayers();

            battleStates = new List<IMatchState>(2);
            countdownKeeper = new TimeCountKeeper(time * 1000);

            // Both states run side by side rather than in sequence. Every Init, Update and Exit
            // call reaches the in-battle state first, then mount selection.
            this.battleStates.Add(new InBattleState());
            this.battleStates.Add(new MountSelectionState(MountSelectionSubState.FirstSelection));
        }

        public override void Init()
        {
            for (var i = 0; i < this.battleStates.Count; i++)
            {
                this.battleStates[i].Initialize();
            }
        }

        public override void Exit()
        {
            for (var i = 0; i < this.battleStates.Count; i++)
            {
                this.battleStates[i].Terminate();
            }
        }

        public override void Update()
        {
            for (var i = 0; i < this.battleStates.Count; i++)
            {
                this.battleStates[i].Update();
            }
        }

        private void AssignPlayers()
        {
            var mountSpawner = MountSpawner.FindInScene();

            // Sorting by player ID means the same set of players always calls AssignBattleId in
            // the same order.
            var playerDic = from x in PhotonNetwork.Instance.LocalRoom.Players
                orderby x.Value.ID
                select x;

            foreach (var player in playerDic)
            {
                // Precondition: every room player must be a GAPlayer. Otherwise the cast yields
                // null and the next line throws.
                var gaPlayer = player.Value as GAPlayer;
                gaPlayer.BattleId = mountSpawner.AssignBattleId();

                var battleIdPair = new KeyValuePair<int, int>(gaPlayer.ID, gaPlayer.BattleId);

                // KeyValuePair compares by value, so a pair already present with the same player
                // and battle id is only logged and never added twice.
                if (!BattleSceneManager.Instance.BattleIds.Contains(battleIdPair))
                {
                    BattleSceneManager.Instance.BattleIds.Add(battleIdPair);
                }
                else
                {
                    Debug.LogWarning("AssignPlayers: existed");
                }

                var battleId = "AssignBattleID: " + gaPlayer.BattleId + " peerID: " + gaPlayer.ID;
            }
        }
    }
}
