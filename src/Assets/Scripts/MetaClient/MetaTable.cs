using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GA
{
	public abstract class MetaTable<T>
	{
		static Dictionary<int, T> table = new Dictionary<int, T>();

		protected abstract int Key(T data);

		public void Import(List<GSData> rows)
		{
			table.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				T data = JsonUtility.FromJson<T>(row.JSON);
				table[Key(data)] = data;
			}
		}

		protected static T Find(int id)
		{
			T data;
			table.TryGetValue(id, out data);
			return data;
		}
	}
}
