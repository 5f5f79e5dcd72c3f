namespace GA
{
    public partial class PopupChestUnlock
    {
        public class ChestRewardItem
        {
            public string category;
            public string itemId;
            public int amount;
        }
    }
}
