namespace GA
{
    public class GameTipsManager
    {
        public static GameTipsManager Instance = new GameTipsManager();

        public string GetGameTip()
        {
            return string.Empty;
        }

        public string GetMountTipRotate(int mountId)
        {
            return string.Empty;
        }
    }
}
