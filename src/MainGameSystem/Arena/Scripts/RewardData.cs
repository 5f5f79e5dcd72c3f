namespace GA {
    public struct RewardData {
        public string chestName;
        public int earnedGold;
        public bool isChestFull;
    }
}
