namespace GA.Db
{
    public enum SkillType
    {
        Default = 0,
        Backstab = 1,
        BoltForm = 2,
        Burrow = 3,
        BurrowStrike = 4,
        ClampAttack = 5,
        Cripple = 6,
        DiveForward = 7,
        Firewall = 8,
        Flying = 9,
        GainDamage = 10,
        GainDamageTaken = 11,
        GainLifeSteal = 12,
        ITM_BlinkBackward = 13,
        ITM_PctDamage = 14,
        Pounce = 15,
        RainbowBeam = 16,
        Charge = 17,
        Speedup = 18,
        StatusBoost = 19,
        WebBallDropping = 20,
        PAS_Honor = 21,
        PAS_Stone = 22,
        Sting = 28,

        MoveSpeedUp = 1000,
        BonusDamage = 1001,
        ResetCooldown = 1002,
        Retreat = 1003,
        Invulnerability = 1004,
        PotionHeal = 1005,
        SlowSilence = 1006
    }
}
