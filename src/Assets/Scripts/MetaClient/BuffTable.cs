using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GA
{
	public class BuffTable
	{
		static Dictionary<int, BuffData> table = new Dictionary<int, BuffData>();

		public void Import(List<GSData> rows)
		{
			table.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				BuffData data = JsonUtility.FromJson<BuffData>(row.JSON);
				table[data.id] = data;
			}
		}

		public static BuffData GetBuffData(int id)
		{
			BuffData data;
			table.TryGetValue(id, out data);
			return data;
		}
	}
}
