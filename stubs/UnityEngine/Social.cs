// Unity engine stand-in (sign-in service, plain stand-in): the platform's social login (Google Play Games / Game Center); never signed in; records the achievement calls it is asked.
using System;
using System.Collections.Generic;

namespace UnityStandIn
{
    /// <summary>What the game asked of the platform's achievements (Social, PlayGamesPlatform), in order.</summary>
    public static class SocialPlatform
    {
        static readonly List<string> calls = new List<string>();

        static SocialPlatform() { Engine.Resetting += calls.Clear; }

        public static IReadOnlyList<string> Calls { get { return calls; } }

        public static void Record(string call)
        {
            calls.Add(call);
            UnityEngine.Debug.Log("[Social] " + call);
        }
    }
}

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

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            UnityStandIn.SocialPlatform.Record("ReportProgress " + achievementID + " " + progress);
            if (callback != null) callback(false);
        }

        public static void ShowAchievementsUI()
        {
            UnityStandIn.SocialPlatform.Record("ShowAchievementsUI");
        }
    }
}
