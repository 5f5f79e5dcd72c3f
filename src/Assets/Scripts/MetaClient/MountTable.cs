using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GA
{
	public class MountTable
	{
		static Dictionary<int, MountData> table = new Dictionary<int, MountData>();

		public void Import(List<GSData> rows)
		{
			table.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				MountData data = JsonUtility.FromJson<MountData>(row.JSON);
				table[data.id] = data;
			}
		}
	}
}
