using UnityEngine;

namespace Prirofen.Core
{
	public static class ComponentExtensions
	{
		public static T LoadRes<T>(this Component owner, string path, bool worldPositionStays, Transform parent)
		{
			var prefab = Resources.Load<GameObject>(path);
			if (prefab == null)
			{
				Debug.LogErrorFormat("Resource [{0}] not found", path);
				return default(T);
			}

			var obj = Object.Instantiate(prefab, parent == null ? owner.transform : parent, worldPositionStays);
			return obj.GetComponent<T>();
		}
	}
}
