namespace GA
{
    public enum MountAnim
    {
        Idle,
        Move,
        Attack,
        Skill,
        Die,
        Sting,
        MatchEnd,
        Burrow,
        Unburrow
    }
}
