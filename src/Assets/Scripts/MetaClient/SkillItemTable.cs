using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GA
{
	public class SkillItemTable
	{
		static Dictionary<int, SkillItemData> table = new Dictionary<int, SkillItemData>();

		public void Import(List<GSData> rows)
		{
			table.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				SkillItemData data = JsonUtility.FromJson<SkillItemData>(row.JSON);
				table[data.id] = data;
			}
		}

		public static SkillItemData GetSkillItemData(int id)
		{
			SkillItemData data;
			table.TryGetValue(id, out data);
			return data;
		}
	}
}
