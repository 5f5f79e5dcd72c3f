namespace GA
{
    public struct ResultLogData
    {
        public int peerId;
        public int fanPoints;
        public int curPrestige;
        public int resultPrestige;
    }
}
