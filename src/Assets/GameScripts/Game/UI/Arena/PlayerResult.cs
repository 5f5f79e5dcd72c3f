using GA.Network;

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

        public static PlayerResult Create(GAPlayer player)
        {
            PlayerResult result = new PlayerResult();
            result.peerId = player.ID;
            result.battleId = player.BattleId;
            result.playerName = player.NickName;
            result.score = player.fanpoint;
            result.prestige = player.Prestige;
            result.isPlayer = player.IsLocal;
            return result;
        }
    }
}
