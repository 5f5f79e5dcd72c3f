namespace GA
{
    public struct RewardLogData
    {
        public bool hasReward;
        public RewardData rewardData;
    }
}
