namespace GA
{
    public class PlayerResult
    {
        public int peerId;
        public int battleId;
        public string playerName;
        public int score;
        public int prestige;
        public int prestigeChange;
        public bool isPlayer;
    }
}
