namespace GA
{
    public enum eUI
    {
        kMountMenu,
        kFanPoints,
        kBattleTimer,
        kPodium,
        kReward
    }
}
