using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine.UI;

namespace Prirofen.Social.Platform
{
    public class SocialManager
    {
        public class SocialReward
        {
            public string rewardId;
            public bool redeemed;
            public List<GA.PopupChestUnlock.ChestRewardItem> rewardList = new List<GA.PopupChestUnlock.ChestRewardItem>();
        }

        public class InviteDocument
        {
            public string customJSON;
            public int friendCount;
            public List<SocialReward> rewards;
        }

        private static SocialManager instance;
        private static List<FriendInfo> friends = new List<FriendInfo>();

        public static Action<FriendInfo> statusListener;
        public static InviteDocument inviteDocument = new InviteDocument();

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

        public static List<FriendInfo> GetFriends()
        {
            return friends;
        }

        public static IEnumerator LoadAvatar(FriendInfo friend, Image image)
        {
            yield return null;
            if (friend.portrait != null)
            {
                image.sprite = friend.portrait;
            }
        }

        public bool IsConnected()
        {
            return FB.IsLoggedIn;
        }

        public string Platform()
        {
            return "facebook";
        }

        public void Login(Action<bool> callback)
        {
            FB.LogInWithReadPermissions(new[] { "public_profile", "email", "user_friends" }, (result) =>
            {
                if (FB.IsLoggedIn)
                {
                    LoadFriends();
                }
                callback(FB.IsLoggedIn);
            });
        }

        public void InviteFriendsToApp(Action<List<string>> callback)
        {
            FB.AppRequest("invite", callback: (result) =>
            {
                if (!result.Cancelled && string.IsNullOrEmpty(result.Error) && result.To != null)
                {
                    callback(result.To.ToList());
                }
            });
        }

        private void LoadFriends()
        {
            FB.API("me/friends?fields=id,name", HttpMethod.GET, (result) =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    return;
                }
                friends = ((IEnumerable<object>)result.ResultDictionary["data"])
                    .Cast<IDictionary<string, object>>()
                    .Select(f => new FriendInfo { socialId = (string)f["id"], displayName = (string)f["name"], userName = (string)f["name"] })
                    .ToList();
            });
        }
    }
}
