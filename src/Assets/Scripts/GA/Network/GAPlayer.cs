using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace GA.Network
{
    public class GAPlayer : Player
    {
        public int BattleId;
        public string AccountId;
        public int Prestige;
        public int fanpoint;
        public List<int> mountList = new List<int>();
        public int currMountIndex;
        public bool HasReward;

        public GAPlayer(string nickName, int actorID, bool isLocal, Hashtable actorProperties)
            : base(nickName, actorID, isLocal, actorProperties)
        {
        }

        public void SpwanMount(bool isLocal, int peerId, int mountId, Vector3 pos, Vector3 dir, int level)
        {
            currMountIndex = mountId;
        }

        public void EnablePlayer()
        {
        }

        public void ApplyPickupBuff(int buffId)
        {
        }

        public void Attacker_OnSkillStarted(int skillCode)
        {
        }
    }
}
