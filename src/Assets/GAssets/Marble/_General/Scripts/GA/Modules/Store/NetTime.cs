using System;

namespace Prirofen.Tools.Gamesparks
{
	public static class NetTime
	{
		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static float NextTimeSeconds(long epochMilliseconds)
		{
			return (float)(epoch.AddMilliseconds(epochMilliseconds) - DateTime.UtcNow).TotalSeconds;
		}
	}
}
