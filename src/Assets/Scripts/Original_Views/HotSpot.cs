/*
 * At start, registers this object's transform and particlePosition with TokenManager under id. An
 * entry already stored under the same id is overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prirofen.UI.Widgets
{
	public class HotSpot : MonoBehaviour 
	{
		public string id;
		public Vector3 particlePosition;

		// Use this for initialization
		void Start ()
		{
			if(TokenManager.Get.destinationList.ContainsKey(id))
			{
				TokenManager.Get.destinationList[id] = transform;
			}
			else
			{
				TokenManager.Get.destinationList.Add(id, transform);
			}

			if(TokenManager.Get.particlePositionList.ContainsKey(id))
			{
				TokenManager.Get.particlePositionList[id] = particlePosition;
			}
			else
			{
				TokenManager.Get.particlePositionList.Add(id, particlePosition);
			}
		}
	}
}
