using UnityEngine;

namespace GA
{
	public static class PickupFactory
	{
		public const string PREFAB_PATH = "Pickups/BuffPickup";

		public static BuffPickupController Create(int buffType)
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			BuffPickupController pickup = go.GetComponent<BuffPickupController>();
			pickup.buffType = buffType;
			return pickup;
		}
	}
}
