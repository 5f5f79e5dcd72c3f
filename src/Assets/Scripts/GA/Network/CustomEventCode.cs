namespace GA.Network
{
    public static class CustomEventCode
    {
        public const byte kReadyToStartBattle = 1;
        public const byte kNotiCountDown = 2;
        public const byte NotiStartBattle = 3;
        public const byte NotiEndBattle = 4;
        public const byte NotiBattleResult = 5;
        public const byte kSpawnRequest = 6;
        public const byte kResSpawnMount = 7;
        public const byte kNotiSpawnMount = 8;
        public const byte IMountAutoAttack = 10;
        public const byte UseSkill = 11;
        public const byte UpdateConfirmActiveSkill = 12;
        public const byte DestructibleDamage = 13;
        public const byte DestructiblePodiumDamaged = 14;
        public const byte BattleMasterEventCode = 15;
        public const byte NETWORK_BUFF = 9;
        public const byte NETWORK_RPC = 16;
        public const byte PLAYER_SKILL_STOP = 17;
        public const byte RequestUseSkill = 18;
        public const byte RequestUseItem = 19;
        public const byte ReqActiveSkillStart = 20;
        public const byte ReqRetreatMount = 21;
        public const byte leapAttackStop = 22;
        public const byte ResMyMovementInfo = 23;
        public const byte NotiMovementSync = 24;
        public const byte ResAttackStart = 25;
        public const byte NotiAttackStart = 26;
        public const byte ResPickupAttack = 27;
        public const byte NotiPickupAttack = 28;
        public const byte ResPickUpBuff = 29;
        public const byte NotiPickUpBuff = 30;
        public const byte NotiBuffSpawn = 31;
        public const byte NotiBuffChange = 32;
        public const byte NotiBuffRespawnAlert = 33;
        public const byte NotiApplyBuff = 34;
        public const byte NotiFanPointSync = 35;
        public const byte NotiShoutOut = 36;
        public const byte NotiMountDie = 37;
        public const byte ResPreActiveSkill = 38;
        public const byte NotiPreActiveSkill = 39;
        public const byte ResActiveSkillStart = 40;
        public const byte NotiActiveSkillStart = 41;
        public const byte ResActiveSkillStop = 42;
        public const byte NotiActiveSkillStop = 43;
        public const byte NotiSkillEffect = 44;
        public const byte NotiActiveDropWeapon = 45;
        public const byte ResUseItem = 46;
        public const byte ResRetreatMount = 47;
        public const byte NotiRetreatMount = 48;
        public const byte ResReJoinRoom = 49;
    }
}
