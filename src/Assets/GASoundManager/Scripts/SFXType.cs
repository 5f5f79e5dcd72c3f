namespace GA
{
    public enum SFXType
    {
        Button_Generic,
        Crystal_Spawn,
        Crystal_Hit,
        Crystal_Break,
        Pickup_Health,
        Damage_Generic,
        Crowd_Death,
        Battle_End
    }
}
