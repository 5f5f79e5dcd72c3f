namespace GA
{
    public enum BattleType
    {
        kRank,
        kUnRank,
    }
}
