// Google Play Games (sign-in service, plain stand-in): never signed in; records the achievement calls it is asked.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            UnityStandIn.SocialPlatform.Record("IncrementAchievement " + achievementID + " " + steps);
            if (callback != null) callback(false);
        }
    }
}
