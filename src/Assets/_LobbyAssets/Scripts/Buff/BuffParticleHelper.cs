/*
 * Singleton that loads the heal, damage and cooldown buff particle assets from Resources under
 * rootPath in Start, for other code to reach through Instance.
 */
using UnityEngine;

namespace GA
{
	public class BuffParticleHelper : MonoBehaviour {
		public static BuffParticleHelper Instance; 

		public Object Obj_Heal, Obj_Damage, Obj_Cooldown;

		public string rootPath = "ParticlePrefab/Buff/";

		void Awake()
		{
			// If several copies exist, the last one to wake becomes Instance.
			Instance = this;
		}

		// Use this for initialization
		void Start () {
			InitParticleObjs();
		}
		
		void InitParticleObjs()
		{
			Obj_Heal = Resources.Load(rootPath + "Buff_HealRegen_Active");
			Obj_Damage = Resources.Load(rootPath + "Buff_Damage_Active");
			Obj_Cooldown = Resources.Load(rootPath + "Buff_CoolDown_Active");
		}

	}
}
