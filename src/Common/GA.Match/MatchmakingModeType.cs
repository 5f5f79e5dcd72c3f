namespace GA
{
    public enum MatchmakingModeType
    {
        kFreeForAll
    }
}
