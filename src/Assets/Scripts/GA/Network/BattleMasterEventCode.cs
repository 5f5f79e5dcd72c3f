namespace GA.Network
{
    public enum BattleMasterEventCode : byte
    {
        SkillZone = 1
    }
}
