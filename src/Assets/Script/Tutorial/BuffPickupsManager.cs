using UnityEngine;

namespace GA
{
	public class BuffPickupsManager : MonoBehaviour
	{
		public BuffPickupController[] pickups;

		public void Init(int buffType)
		{
			foreach (BuffPickupController pickup in pickups)
			{
				pickup.buffType = buffType;
				pickup.gameObject.SetActive(buffType != 0);
			}
		}

		public void SpawnBuffPickup(int instanceId)
		{
			if (instanceId >= 0 && instanceId < pickups.Length)
				pickups[instanceId].gameObject.SetActive(true);
		}

		public void DeSpawnBuffPickup(int instanceId)
		{
			if (instanceId >= 0 && instanceId < pickups.Length)
				pickups[instanceId].gameObject.SetActive(false);
		}

		public void SetBuffChange(int instanceId, int buffType)
		{
			if (instanceId >= 0 && instanceId < pickups.Length)
			{
				pickups[instanceId].buffType = buffType;
				pickups[instanceId].gameObject.SetActive(buffType != 0);
			}
		}

		public void SetHpBuffPickup(int instanceId, float hp)
		{
			if (instanceId >= 0 && instanceId < pickups.Length)
				pickups[instanceId].hp = hp;
		}
	}
}
