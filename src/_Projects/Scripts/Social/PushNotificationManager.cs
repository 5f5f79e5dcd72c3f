namespace GA.Social
{
    public class PushNotificationManager : MonoSingleton<PushNotificationManager>
    {
        public static string gcmSenderID;
    }
}
