namespace CALVONOR
{
    public enum MatchState
    {
        kNone
    }
}
