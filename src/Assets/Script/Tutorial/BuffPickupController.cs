using UnityEngine;

namespace GA
{
	public class BuffPickupController : MonoBehaviour
	{
		public int buffType;
		public float hp;
	}
}
