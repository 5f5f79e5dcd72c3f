namespace GA
{
    public class ArenaNotificationData
    {
        public string Msg;
        public string SoundTag;
    }
}
