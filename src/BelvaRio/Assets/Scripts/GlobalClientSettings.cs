/*
 * Groups client tuning values into nested serializable classes: joystick zones and speed curve,
 * recording delay and trigger event, matchmaking range, room size and battle scene, chat channels
 * and length limit, a social page flag, and bulletin popup delays. It also holds a data error
 * limit and a network wait lifetime. Only fields with default values are declared, and none of
 * these types has any behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    [System.Serializable]
    public class GlobalClientSettings
    {
        [System.Serializable]
        public class JoystickSettings
        {
            public Vector2 centerPoint;
            public Vector2 screenBounds;

            public float stickDeadZone = 0.1f;
            public float stickMaxZone = 20.0f;
            public float stickSpeedCurve = 1.0f;
        }

        [System.Serializable]
        public class EveryplaySettings
        {
            public float recordingDelay = 3.0f;
            public string matchRecordingEvent = "MATCH_BEGIN";
        }

        [System.Serializable]
        public class MatchSettings
        {
            public int matchMakingRange = 150;
            public int playerRoomSize = 4;
            public string battleScene = "BattleScene";
        }

        [System.Serializable]
        public class ChatSettings
        {
            public bool allowRichText;
            public List<string> channels;
            public int maxCharacters = 150;
        }

        [System.Serializable]
        public class SocialPlatformSettings
        {
            /// <summary>
            /// Static, so it is shared by every instance and is not part of the data Unity
            /// serializes for this class.
            /// </summary>
            public static bool likeOurPage = false;
        }

        [System.Serializable]
        public class BulletinPopupHandler
        {
            public float startDelay = 4.0f;
            public float iterateDelay = 3.0f;
        }

        public SocialPlatformSettings socialPlatform;
        public ChatSettings chat;
        public MatchSettings match;
        public EveryplaySettings everyplay;
        public JoystickSettings joystick;
        public BulletinPopupHandler popupHandler;

        public int maxDataErrorCount = 3;
        public float netWaitLifeTime = 11.0f;
    }
}
