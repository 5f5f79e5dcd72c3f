/*
 * Plain data types for bulletin posts. Constant sets name the post kinds, action kinds and display
 * item kinds, and serializable classes describe a post, its button actions and the UI items it
 * shows. The fields are public so JsonUtility can fill them from the update event's JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Gamesparks.Modules.Bulletin
{
    public class PostTypes
    {
        public const int Board = 0;
        public const int Popup = 1;
        public const int Notification = 2;
    }

    public class ActionTypes
    {
        public const string Nothing = "nothing";
        public const string Confirm = "confirm";
        public const string OpenPopup = "openpopup";
        public const string Screen = "changescreen";
        public const string ClaimReward = "claimreward";
        public const string URL = "url";
        public const string Animation = "animation";

        public const string Delete = "delete";
    }

    public class DisplayItemType
    {
        public const int Text = 0;
        public const int Image = 1;
        public const int Button = 2;
        public const int AudioClip = 3;
    }

    [Serializable]
    public class PostAction
    {
        public string buttonId;
        /// <summary>
        /// Holds one of the ActionTypes strings, and buttonId ties the action to a button.
        /// </summary>
        public string action;
        public string content;
    }

    [Serializable]
    public class DisplayItem
    {
        public string uiId;
        public bool enabled;
        /// <summary>
        /// Holds one of the DisplayItemType values.
        /// </summary>
        public int uiType;
        public string content;
    }

    [Serializable]
    public class BulletinPost
    {
        public long createdAt;

        public string postId;
        /// <summary>
        /// Holds one of the PostTypes values.
        /// </summary>
        public int postType;
        public string prefabName;
        public bool hide;

        public string category;
        public List<PostAction> actions;
        public List<DisplayItem> displayItems;

        public string content;

        /// <summary>
        /// Sets only the identity and content, so actions and displayItems stay null until filled.
        /// </summary>
        public BulletinPost(string postId, int postType, string prefabName, string content = null)
        {
            this.postId = postId;
            this.postType = postType;
            this.prefabName = prefabName;
            this.content = content;
        }
    }
}
