using GameSparks.Api.Requests;
using UnityEngine;

namespace GA.Social
{
    public class PushNotificationManager : MonoSingleton<PushNotificationManager>
    {
        public const string PREF_PUSH_REG_ID = "pref_push_reg_id";
        public const string PREF_PUSH_ID = "pref_push_id";

        public static string gcmSenderID;

        public void RegisterPushNotification()
        {
            OneSignal.RegisterForPushNotifications();
            OneSignal.SetSubscription(true);
            OneSignal.IdsAvailable(OnIdsAvailable);
        }

        void OnIdsAvailable(string playerID, string pushToken)
        {
            Debug.Log("PushNotificationManager: registered " + playerID);
            PlayerPrefs.SetString(PREF_PUSH_REG_ID, playerID);
            PlayerPrefs.SetString(PREF_PUSH_ID, pushToken ?? string.Empty);
        }

        public void UnregisterNotificationIDWithGameSparks()
        {
            OneSignal.SetSubscription(false);

            new LogEventRequest_unregister_pushnotification()
                .Set_reg_id(PlayerPrefs.GetString(PREF_PUSH_REG_ID))
                .Set_push_id(PlayerPrefs.GetString(PREF_PUSH_ID))
                .Send((response) =>
                {
                    if (response.HasErrors)
                    {
                        Notification.Post("GAMESPARKS_ERROR", response);
                    }
                });
        }
    }
}
