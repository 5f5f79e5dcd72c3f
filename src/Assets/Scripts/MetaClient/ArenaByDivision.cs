using System.Collections.Generic;
using GameSparks.Core;

namespace GA
{
	public class ArenaByDivision
	{
		static Dictionary<int, int> arenas = new Dictionary<int, int>();

		public void Import(List<GSData> rows)
		{
			arenas.Clear();
			if (rows == null)
			{
				return;
			}

			foreach (GSData row in rows)
			{
				arenas[(int)row.GetInt("division")] = (int)row.GetInt("arena");
			}
		}

		public static int GetData(int division)
		{
			int arena;
			arenas.TryGetValue(division, out arena);
			return arena;
		}
	}
}
