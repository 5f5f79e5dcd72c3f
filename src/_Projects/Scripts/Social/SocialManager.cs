using System;
using Facebook.Unity;

namespace Prirofen.Social.Platform
{
    public class SocialManager
    {
        private static SocialManager instance;

        public static SocialManager Get
        {
            get
            {
                if (instance == null)
                {
                    instance = new SocialManager();
                }
                return instance;
            }
        }

        public void Login(Action<bool> callback)
        {
            FB.LogInWithReadPermissions(new[] { "public_profile", "email" }, (result) => callback(FB.IsLoggedIn));
        }
    }
}
