/*
 * An asset listing mount info entries, creatable from the Unity asset menu; Get returns the first
 * entry whose type equals the argument, or null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GA
{
	[CreateAssetMenu()]	
	public class MountInfoResource : ScriptableObject
	{
		[SerializeField] public List<Item> mountInfoList;
		[System.Serializable]
		public class Item : InfoItem
		{
			public string type;
			public string translateKey;
			public bool upgrades;
		}
		public Item Get(string type)
		{
			return mountInfoList.Find(x => x.type.Equals(type));
		}
	}
}
