using System;


namespace Prirofen.Gamesparks.Modules.Arena
{
	/// <summary>
	/// To parse arenas.json file. This contains all arena data.
	/// </summary>
	[Serializable]
	public class ArenaMetaData
	{
		// Unique numerical identifier
		public int id;

		// Path to sprite of the arena
		public string arenaSprite;

		// Displayed name of the arena
		public string arenaName;

		// Which league the arena corresponds to
		public string league;

		// How many fans one can get by winning this arena
		public int fansMin;
		/// <summary>
		/// Each Min and Max pair is stored as read. This class enforces no ordering between the two
		/// values.
		/// </summary>
		public int fansMax;

		// How many chests can one get by winning this arena
		public int chestDropsMin;
		public int chestDropsMax;

		// How much gold can be collected when winning this arena
		public int goldMin;
		public int goldMax;

		// How much prestige can be gained when winning this arena
		public int prestigeMin;
		public int prestigeMax;

		// How many friends required to unlock this arena
		public int friendsRequired;

		// What can be found in this arena
		// 1 for mounts, 2 for paints, 3 for skills
		public string[] find;

		// What league divisions correspond to this arena
		// There are 5 divisions (1-5) for each league
		public int[] divisions;
	}
}
