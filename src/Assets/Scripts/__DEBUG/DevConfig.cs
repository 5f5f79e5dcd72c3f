using UnityEngine;

namespace GA
{
	public class DevConfig
	{
		public static DevConfig Instance = new DevConfig();

		public bool UseConsoleLog = true;
	}
}
