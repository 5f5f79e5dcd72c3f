namespace GA
{
    public struct ShoutoutData
    {
        public byte index;
        public int earnedFanpoint;
        public string attackerName;
        public byte countInRow;
    }
}
