/*
 * Shows one friend in the social panel, with a name, an avatar and an online toggle. SocialPanel
 * reads the toggle back through IsOnline to recount online friends.
 */
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Social.Platform;

namespace GA.Social
{
	public class SocialFriendBox : MonoBehaviour
	{
		public Image friendIcon;
		public Text friendName;
		public Toggle onlineStatus;
		FriendInfo myFriend;

		private void Start()
		{
		}
        
		public void Init(FriendInfo friendInfo, bool showSocialPlatformName = false)
		{
			myFriend = friendInfo;

                StartCoroutine(SocialManager.LoadAvatar(friendInfo, friendIcon));

                if (friendName != null)
                {
    			friendName.text = myFriend.displayName;

                // When requested, a non-empty platform user name replaces the display name.
                if (showSocialPlatformName && !string.IsNullOrEmpty(myFriend.userName))
                {
                    friendName.text = myFriend.userName;
                }
                }
			SetOnline(myFriend.online);

			// A cached portrait is used directly; only an enabled box with no portrait starts a
			// load through SocialManager.
			if (enabled && myFriend.portrait == null)
			{
				StartCoroutine(SocialManager.LoadAvatar(friendInfo, friendIcon));
			}
			else
			{
				friendIcon.sprite = myFriend.portrait;
            }
		}

		public void SetOnline(bool isOnline)
		{
            if (onlineStatus != null)
            {
			onlineStatus.isOn = isOnline;
			// The toggle's graphic is also hidden when the friend is offline, so no mark is shown.
			onlineStatus.graphic.gameObject.SetActive(isOnline);        
			}
	}

		public bool IsOnline
		{
			get
			{
				return onlineStatus.isOn;
			}
		}
	}
}
