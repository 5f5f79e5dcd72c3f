namespace GA
{
    [System.Serializable]
    public class SplashLoadingStepInfo
    {
        public SplashLoadingType type;
        public string text;
    }
}
