/*
 * Hands out prefab instances loaded from Resources by path, reusing ones parked in a per-path
 * linked list before it creates new ones. A new instance gets the pool's transform and that list
 * through Init, so its own Recycle can return it to the same list later. Create then reparents and
 * positions the object and calls Place on it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Core
{
	public class ObjectPool : MonoBase
	{
		private Dictionary<string, LinkedList<ReusableBase>> pools = new Dictionary<string, LinkedList<ReusableBase>>();
		public T Create<T>(string path, Transform parent, Vector3 localPosition)
		{
			var go = Create(path, parent, localPosition);
			return go.GetComponent<T>();
		}

		public GameObject Create(string path, Transform parent, Vector3 localPosition)
		{
			ReusableBase mesh = null;
			LinkedList<ReusableBase> list;
			if (pools.TryGetValue(path, out list))
			{
				if (list.Count > 0)
				{
					mesh = list.First.Value;
					list.RemoveFirst();
				}
			}
			else
			{
				list = new LinkedList<ReusableBase>();
				// The list is created on the first request for a path while it is still empty, so
				// the first new instance has a list to recycle into.
				pools.Add(path, list);
			}

			if (mesh == null)
			{
				var prefab = Resources.Load<GameObject>(path);
				var obj = Instantiate(prefab) as GameObject;
				mesh = obj.GetComponent<ReusableBase>();
				mesh.Init(transform, list);
			}

			// With a null parent the object stays under the pool's own transform.
			if (parent == null)
			{
				mesh.transform.parent = transform;
			}
			else
			{
				mesh.transform.SetParent(parent);
			}
			mesh.transform.localPosition = localPosition;
			mesh.Place();
			return mesh.gameObject;
		}
	}
}
