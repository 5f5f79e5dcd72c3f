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
				pickup.gameObject.SetActive(true);
			}
		}
	}
}
