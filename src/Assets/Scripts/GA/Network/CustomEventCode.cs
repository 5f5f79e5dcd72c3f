namespace GA.Network
{
    public static class CustomEventCode
    {
        public const byte IMountAutoAttack = 10;
        public const byte UseSkill = 11;
        public const byte UpdateConfirmActiveSkill = 12;
        public const byte DestructibleDamage = 13;
        public const byte DestructiblePodiumDamaged = 14;
        public const byte BattleMasterEventCode = 15;
    }
}
