namespace GA
{
    public enum SFXMountType
    {
        Attack,
        Move,
        Impact,
        SkillStarted,
        Lifesteal
    }
}
