/*
 * A ScriptableObject asset holding a serialized list of model entries, each pairing a prefab with
 * a mount index and scale and position adjustments. Lookups go by name or by mount index, and the
 * first match in list order wins.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GA
{
	public class ModelResource : ScriptableObject 
	{
		[SerializeField] public List<Item> modelResourceList;
		[System.Serializable]
		public class Item
		{
			public string name;
			public GameObject prefab;
			public int mountIndex = -1;
			public float adjustmentScale = 1.0f;
			public Vector3 adjustmentPosition = Vector3.zero;
		}

		public Item Get(string name)
		{
			Item item = modelResourceList.Find(o => o.name.Equals(name));
			return item;
		}

		public Item GetByMountIndex(int mountIndex)
		{
			Item item = modelResourceList.Find(o => o.mountIndex.Equals(mountIndex));
			return item;
		}
	}
}
