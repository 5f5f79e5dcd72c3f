namespace GA
{
    public static class MatchEnvironmentVar
    {
        public static long ClientTime;
        public static long ServerTime;
        public static long UpdatedTime;
    }
}
