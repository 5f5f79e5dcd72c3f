namespace GA
{
    public static class MatchEnvironmentVar
    {
        public static long ClientTime;
    }
}
