/*
 * Turns on a mount's gameplay components once its network identity is known. Awake caches the
 * sibling components. MountInitialize writes the local flag, peer id and level into GAPInfo and
 * applies the level's data to MountSettings. It then enables MountStats, which copies those
 * settings, before enabling the network, animation, attack and skill managers. In the Tutorial
 * scene it returns at once and leaves every component as it was.
 */
using UnityEngine;
using GameSparks.Core;
using UnityEngine.SceneManagement;

namespace GA
{
	public class MountInitializer : MonoBehaviour
	{
        [SerializeField] GAPInfo    gapInfo;
		MountSettings				mountSettings;
		MountStats					mountStats;
		NetworkMountManager			networkMountManager;
		MountAnimManager			mountAnimManager;
		MountAttack					mountAttack;
		NetworkMountSkillManager	networkMountSkillManager;
		NetworkMountItemSkillManager networkMountItemSkillManager;

        public GAPInfo GapInfo { get { return gapInfo; } }

		public void MountInitialize(bool isLocal, int peerId, int level)
		{

            // Matches the active scene by its exact name.
            if(SceneManager.GetActiveScene().name == "Tutorial")
            {
                return;
			}			


            SetGAPInfo(isLocal, peerId, level);
			mountSettings.enabled = true;
			// Settings must hold the level's data before MountStats clones it.
			mountSettings.ApplyGSData(level);

			mountStats.enabled = true;
			mountStats.CloneMountSettingsData();

			networkMountManager.enabled        = true;
			mountAnimManager.enabled           = true;
            mountAttack.enabled                = true;
			networkMountSkillManager.enabled   = true;
			networkMountItemSkillManager.enabled = true;

		}

        private void Awake()
        {
            GetMountComponents();
        }

        void SetGAPInfo(bool isLocal, int peerId, int level)
        {
            // gapInfo is the serialized reference set in the inspector, exposed read-only through
            // GapInfo.
            gapInfo.isLocal = isLocal;
            gapInfo.peerId = peerId;
            gapInfo.level = level;
        }

        void GetMountComponents()
		{
			mountSettings				= GetComponent<MountSettings>();
			mountStats					= GetComponent<MountStats>();
			networkMountManager			= GetComponent<NetworkMountManager>();
			mountAnimManager			= GetComponent<MountAnimManager>();
			mountAttack					= GetComponent<MountAttack>();
            networkMountSkillManager    = GetComponent<NetworkMountSkillManager>();
			networkMountItemSkillManager = GetComponent<NetworkMountItemSkillManager>();
        }
	}
}
