namespace GA.Db
{
    public enum ParticleType
    {
        Hit_Generic,
        Hit_Phoenix,
        Hit_Wolf,
        Hit_Dragon,
        Hit_Bear,
        Hit_Boar,
        Hit_Spider,
        Hit_Unicorn,
        Hit_Scorpion,
        Hit_RainbowBeam,
        Hit_Sting,
        Hit_BoltForm,
        Hit_Explosion,
        Hit_Poison,

        FirePath,

        LifeSteal_Attacker,
        LifeSteal_Victim,
        BurrowExit,
        BurrowEnter,
        BoltForm,
        WolfBlink,

        Item_Activate_MoveSpeedUp,
        Item_Activate_BonusDamage,
        Item_Activate_ResetCooldown,
        Item_Activate_Retreat,
        Item_Activate_Invulnerability,
        Item_Activate_PotionHeal,
        Item_Activate_SlowSilence,

        Item_Effect_MoveSpeedUp,
        Item_Effect_BonusDamage,
        Item_Effect_ResetCooldown,
        Item_Effect_Retreat,
        Item_Effect_Invulnerability,
        Item_Effect_PotionHeal,
        Item_Effect_SlowSilence,

        Pickup_Heal,
        Pickup_Speed,
        Pickup_Ticket,
        Pickup_Effect_Speed,

        Mount_Disappear,
        Mount_Killed,

        MeleeAttackDust,

        FirePath_Tutorial
    }
}
