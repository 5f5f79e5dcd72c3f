namespace GA
{
    public class PhotonMatchmaking
    {
        public static PhotonMatchmaking Instance = new PhotonMatchmaking();

        public BattleType currentBattleType;
    }
}
