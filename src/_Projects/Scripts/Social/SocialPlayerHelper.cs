using System;

namespace GA.Social
{
    public static class SocialPlayerHelper
    {
        public static bool IsConnected()
        {
            return UnityEngine.Social.localUser.authenticated;
        }

        public static void Login(Action<bool> callback)
        {
            UnityEngine.Social.localUser.Authenticate(callback);
        }

        public static void SimpleLogin(Action<bool> callback)
        {
            Login((success) =>
            {
                if (callback != null)
                {
                    callback(success);
                }
                Notification.Post("SOCIAL_LOGIN_COMPLETE", success);
            });
        }
    }
}
