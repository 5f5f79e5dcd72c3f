/*
 * Keeps a singleton radar under its owner on the ground plane and gives each target one arrow
 * child, tracked in a list and an arrow-to-target map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GA
{
	public class RadarManager : MonoBehaviour {
		public static RadarManager Instance;

		[SerializeField]
		private GameObject arrowPrefab;

		[SerializeField]
		private GameObject owner; //Radar should follow it

		[SerializeField]
		private List<GameObject> arrowList;

		private Dictionary<GameObject, GameObject> arrowTargets = new Dictionary<GameObject, GameObject>();

		//Temp variables
		GameObject targetObj;

		void Awake()
		{
			Instance = this;
			// Loading here replaces any prefab assigned in the Inspector.
			arrowPrefab = Resources.Load("UIPrefab/ArrowObject") as GameObject;
		}
		
		// Update is called once per frame
		void Update () {
			FollowOwner();
		}

		void FollowOwner()
		{
			if(owner == null){
				return;
			}
			
			// Y is fixed at 0, so the radar follows only horizontal movement.
			Vector3 followPos = new Vector3(owner.transform.position.x, 0, owner.transform.position.z);
			this.transform.position = followPos;
		}

		public void SetOwner(GameObject owner)
		{
			this.owner = owner;
		}

		public void SetupTarget(GameObject target)
		{
			// If arrow is already existing, skip this operator
			if(arrowTargets.ContainsValue(target)){
				return;
			}

			// ContainsValue scans every entry, so a target that already has an arrow gets no
			// second one.
			GameObject arrowObj = GameObject.Instantiate(arrowPrefab);
			arrowObj.transform.SetParent(this.transform);
			arrowObj.GetComponent<ArrowObject>().SetupArrow(target);
			arrowList.Add(arrowObj);
			arrowTargets[arrowObj] = target;
		}

		public void RemoveArrowObject(GameObject arrowObj)
		{
			// Only forgets the arrow; the object is not destroyed, and its target can then get a
			// new arrow.
			arrowList.Remove(arrowObj);
			arrowTargets.Remove(arrowObj);
		}
	}
}
