namespace GA
{
    public enum MatchmakingStepType
    {
        kNone,
        kJoining,
        kJoined
    }
}
