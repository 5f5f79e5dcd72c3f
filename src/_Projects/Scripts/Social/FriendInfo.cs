using UnityEngine;

namespace Prirofen.Social.Platform
{
    public class FriendInfo
    {
        public string socialId;
        public string displayName;
        public string userName;
        public bool online;
        public Sprite portrait;
        public GA.Social.SocialPanel.SocialCustomData gameData;
    }
}
