/*
 * Settings toggle for push notifications that keeps an int state in PlayerPrefs and shows the
 * sprite of the matching ToggleButtonState. Toggle finds the state for the stored int and runs
 * ToggleLogic to register or unregister with the push notification manager. It then sets
 * LocalNotificationManager.IsEnabled from the result and refreshes the sprite. It never writes
 * PlayerPrefs itself, so the sprite follows whatever value PlayerPrefs holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GA.Social;

namespace GA.UI
{
    public class ToggleNotification : SpriteSwap
    {
        public string playerPrefKey;
        /// <summary>
        /// Read only when no state matches the stored value; a value above 0 then enables local
        /// notifications.
        /// </summary>
        public int defaultValue = 0;
        public List<ToggleButtonState> states;
        public bool toggleOnStart = true;

        // Use this for initialization
        void Start()
        {
            if (toggleOnStart)
            {
                SetState();
            }
        }

        void SetState()
        {
            foreach (ToggleButtonState state in states)
            {
                // Without the key no sprite is set; when several states share the value, the last
                // one's sprite wins.
                if (PlayerPrefs.HasKey(playerPrefKey))
                {
                    if (PlayerPrefs.GetInt(playerPrefKey).Equals(state.value))
                    {
                        Set(state.spriteIndex);
                    }
                }
            }

        }

        public ToggleButtonState FindState()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a missing key matches the state
            // whose value is 0.
            int prefVal = PlayerPrefs.GetInt(playerPrefKey);
            ToggleButtonState state = states.Find(x => x.value.Equals(prefVal));
            // With no match, an empty key logs a warning; otherwise IsEnabled is taken from
            // defaultValue. Both paths return null, so Toggle then does nothing.
            if (state == null)
            {
                if (string.IsNullOrEmpty(playerPrefKey))
                {
                    Debug.LogWarning("ToggleButton has no playerPrefKey associated");
                    return null;
                }
                else
                {
                    LocalNotificationManager.IsEnabled = defaultValue > 0;
                }
            }
            return state;
        }

        public void Toggle()
        {
            ToggleButtonState state = FindState();
            if (state != null)
            {
                // A stored 0 registers and yields 1, which enables notifications; any other value
                // unregisters and yields 0, which disables them.
                bool playerPref = ToggleLogic(state.value) > 0;
                LocalNotificationManager.IsEnabled = playerPref;
                SetState();
            }
           
            
        }


        [Serializable]
        public class ToggleButtonState
        {
            public int value;
            public int spriteIndex;
        }

        public int ToggleLogic(int currentToggleValue)
        {
            Debug.Log("Toggle notification " + currentToggleValue);
            if (currentToggleValue == 0)
            {
                Debug.Log("Registering with OneSignal");
                GA.Social.PushNotificationManager.Get.RegisterPushNotification();
                currentToggleValue = 1;
            }
            else
            {
                GA.Social.PushNotificationManager.Get.UnregisterNotificationIDWithGameSparks();
                currentToggleValue = 0;
            }
            return currentToggleValue;

            
        }
    }
}
