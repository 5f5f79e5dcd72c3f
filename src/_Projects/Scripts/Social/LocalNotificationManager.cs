using UnityEngine;

namespace GA.Social
{
    public static class LocalNotificationManager
    {
        public const string PREF_NOTIFICATION_ENABLE = "pref_setting_notification_enable";

        public static bool IsEnabled
        {
            get
            {
                return PlayerPrefs.GetInt(PREF_NOTIFICATION_ENABLE, 0) > 0;
            }
            set
            {
                PlayerPrefs.SetInt(PREF_NOTIFICATION_ENABLE, value ? 1 : 0);
            }
        }

        public static void SetChestNotification(int chestId)
        {
            if (!IsEnabled)
            {
                return;
            }

            Debug.Log("LocalNotificationManager: chest notification set for chest " + chestId);
        }
    }
}
