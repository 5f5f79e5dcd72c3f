using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GA
{
	public class SkillTable
	{
		static Dictionary<int, SkillData> table = new Dictionary<int, SkillData>();

		public void Import(List<GSData> rows)
		{
			table.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				SkillData data = JsonUtility.FromJson<SkillData>(row.JSON);
				table[data.id] = data;
			}
		}

		public static SkillData GetData(int id, int level)
		{
			SkillData data;
			table.TryGetValue(id, out data);
			return data;
		}
	}
}
