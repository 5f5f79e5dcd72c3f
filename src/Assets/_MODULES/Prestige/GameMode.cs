namespace GA
{
	public enum kGameMode
	{
		FreeForAll,
		Training
	}

	public static class GameMode
	{
		public static kGameMode CurrentGameMode = kGameMode.FreeForAll;

		public static string GetGameModeKey(kGameMode mode)
		{
			switch (mode)
			{
				case kGameMode.Training:
					return "training";
				default:
					return "free_for_all";
			}
		}
	}
}
