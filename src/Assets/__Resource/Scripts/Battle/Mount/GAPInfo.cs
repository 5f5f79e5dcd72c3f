namespace GA
{
    [System.Serializable]
    public class GAPInfo
    {
        public bool isLocal;
        public int peerId;
        public int level;
    }
}
