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
        public Color killerColor;

        public GameObject mount;
        public NetworkMountManager networkMountManager;

        public GAPlayer(string nickName, int actorID, bool isLocal, Hashtable actorProperties)
            : base(nickName, actorID, isLocal, actorProperties)
        {
        }

        public void SpwanMount(bool isLocal, int peerId, int mountId, Vector3 pos, Vector3 dir, int level)
        {
            currMountIndex = mountId;

            Object prefab = Resources.Load("Mounts/" + ((Db.MountType)mountId).ToString());
            if (prefab == null)
                return;

            mount = Object.Instantiate(prefab, pos, Quaternion.LookRotation(dir == Vector3.zero ? Vector3.forward : dir)) as GameObject;
            networkMountManager = mount.GetComponent<NetworkMountManager>();
            networkMountManager.PeerID = peerId;
            networkMountManager.IsLocalPlayer = isLocal;
            networkMountManager.SetCurMountLevel(level);
            mount.GetComponent<MountInitializer>().MountInitialize(isLocal, peerId, level);
            mount.GetComponent<MountMovement>().enabled = isLocal;

            GameObject controller = GameObject.Find("PhotonMatchController");
            if (controller != null)
            {
                var mounts = controller.GetComponent<MountsContainer>().mountObjectList;
                GameObject old;
                if (mounts.TryGetValue(peerId, out old) && old != null)
                    Object.Destroy(old);
                mounts[peerId] = mount;
            }

            if (RadarManager.Instance != null)
            {
                if (isLocal)
                    RadarManager.Instance.SetOwner(mount);
                else
                    RadarManager.Instance.SetupTarget(mount);
            }
        }

        public void EnablePlayer()
        {
            if (mount != null)
                mount.SetActive(true);
        }

        public void DisablePlayer()
        {
            if (mount != null)
                mount.SetActive(false);
        }

        public void SetMovement(MountTransformState state)
        {
            if (IsLocal)
                return;
            mount.transform.position = state.position;
            if (state.direction != Vector3.zero)
                mount.transform.rotation = Quaternion.LookRotation(state.direction);
        }

        public void SetHp(float hp)
        {
            if (mount != null)
                mount.GetComponent<MountStats>().SetHp(hp);
        }

        public void ApplyPickupBuff(int buffId)
        {
            BuffData data = BuffTable.GetBuffData(buffId);
            if (mount == null || data == null)
                return;

            MountBuff.Type type = (MountBuff.Type)System.Enum.Parse(typeof(MountBuff.Type), data.type);
            mount.GetComponent<MountBuffManager>().AddBuff_RefreshAble(type, float.Parse(data.custom_value_1, System.Globalization.CultureInfo.InvariantCulture), float.Parse(data.custom_value_2, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void SetItemAmount(int itemIndex, int amount)
        {
            if (mount != null)
                mount.GetComponent<MountStats>().SetItemAmount(itemIndex, amount);
        }

        public void Attacker_OnPreSkillStarted(int skillId)
        {
            mount.GetComponent<NetworkMountSkillManager>().OnSkillPreStarted(skillId);
        }

        public void Attacker_OnSkillStarted(int skillId)
        {
            if (mount != null)
                mount.GetComponent<NetworkMountSkillManager>().OnSkillStarted(skillId);
        }

        public void Attacker_OnSkillStopped(int skillId)
        {
            if (mount != null)
                mount.GetComponent<NetworkMountSkillManager>().OnSkillStopped(skillId);
        }

        public void Attacker_OnItemSkillStarted(int skillId)
        {
            mount.GetComponent<NetworkMountItemSkillManager>().OnItemSkillStarted(skillId);
        }

        public void Attacker_OnResItemSkillStopped(int skillId)
        {
            mount.GetComponent<NetworkMountItemSkillManager>().OnResItemSkillStopped(skillId);
        }

        public void Attacker_OnItemSkillStopped(int skillId)
        {
            mount.GetComponent<NetworkMountItemSkillManager>().OnItemSkillStopped(skillId);
        }

        public void Victim_OnDamage(byte mountState)
        {
            if (networkMountManager != null)
                networkMountManager.OnDamage(mountState);
        }

        public void Victim_OnSkillEffect(int attackerPeerId, int skillId, float hp)
        {
            if (networkMountManager != null)
                networkMountManager.OnSkillEffect(attackerPeerId, skillId, hp);
        }

        public void OnRetreatMount()
        {
            networkMountManager.Retreat();
        }

        public void OnDeadMount()
        {
            mount = null;
            networkMountManager = null;
        }
    }
}
