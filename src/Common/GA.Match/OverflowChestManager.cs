namespace GA
{
    public static class OverflowChestManager
    {
        public static string ItemId;
    }
}
