using System.Collections.Generic;
using GameSparks.Core;

namespace GA
{
	public class ArenaTable
	{
		static List<GSData> table = new List<GSData>();

		public void Import(List<GSData> rows)
		{
			table = rows ?? new List<GSData>();
		}
	}
}
