// Unity engine stand-in (sign-in service, plain stand-in): the platform's social login (Google Play Games / Game Center); never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string userName { get { return ""; } }
            public string id { get { return "0"; } }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null) callback(false);
            }
        }

        static readonly LocalUser user = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
    }
}
