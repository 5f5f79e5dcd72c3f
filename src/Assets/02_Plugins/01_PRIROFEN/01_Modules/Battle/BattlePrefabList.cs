/*
 * ScriptableObject asset that holds prefab references: one player behaviour, plus lists of player
 * mounts and bot mounts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA.Battle
{
    public class BattlePrefabList : ScriptableObject
    {
        public PlayerBehaviour playerBehaviour;
        public List<BattleNetworkMount> playerMounts;
        public List<BattleNetworkMount> botMounts;
    }
}
