/*
 * Settings toggle for sound effects that uses IToggleButton's string state of on or off. SetSound
 * applies the choice in four places: PersistentAudioSettings.MixerMuted, both sprite swaps, the
 * localized label and DoozyUI's sound state. Start applies the stored state and listens for
 * language changes, and OnDestroy removes that listener. ToggleLogic returns the new state.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

namespace GA.UI
{
    public class ToggleSound : IToggleButton
    {
        public Text onLabel;
        public SpriteSwap soundIcon;
        // Use this for initialization
        void Start()
        {
            IToggleButton.ToggleButtonState state = FindState();
            // Any stored value other than on is treated as off.
            if (state.value.Equals("on"))
            {
                SetSound(true);
            }
            else
            {
                SetSound(false);
            }
            Notification.AddListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, LanguageChange);
        }

        void OnDestroy()
        {
            Notification.RemoveListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, LanguageChange);
        }

        public void LanguageChange(EventInfo info)
        {
            // The label is rebuilt from PlayerPrefs under playerPrefKey rather than from the state
            // list.
            if (PlayerPrefs.GetString(playerPrefKey).Equals("on"))
            {
                onLabel.text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/sfx"), ScriptLocalization.Get("settings/volume_on"));
            }
            else
            {

                onLabel.text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/sfx"), ScriptLocalization.Get("settings/volume_off"));
            }
        }

        public override string ToggleLogic(string currentToggleValue)
        {
            // The value flips from on to off, and anything else becomes on.
            if (currentToggleValue.Equals("on"))
            {
                SetSound(false);
                return "off";
            }
            else
            {
                SetSound(true);
                return "on";
            }
        }

        private void SetSound(bool on)
        {
            // MixerMuted is the inverse of on, so enabling sound unmutes the mixer.
            PersistentAudioSettings.MixerMuted = !on;
            if (on)
            {
                // Sprite index 0 means on and 1 means off, for both this button and the sound
                // icon.
                Set(0);
                soundIcon.Set(0);
                string text = String.Format("{0} {1}", ScriptLocalization.Get("settings/sfx"), ScriptLocalization.Get("settings/volume_on"));
                onLabel.text = text;
                // DoozyUI's ToggleSound flips the state, so it is called only when isSoundOn
                // differs from the wanted value.
                if (!DoozyUI.UIManager.isSoundOn)
                {
                    DoozyUI.UIManager.ToggleSound();
                }
            }
            else
            {
                Set(1);
                soundIcon.Set(1);
                string text = String.Format("{0} {1}", ScriptLocalization.Get("settings/sfx"), ScriptLocalization.Get("settings/volume_off"));
                onLabel.text = text;
                if (DoozyUI.UIManager.isSoundOn)
                {
                    DoozyUI.UIManager.ToggleSound();
                }
            }
            // isSoundOn is also assigned directly after any toggle call, so it ends equal to on
            // whatever ToggleSound left.
            DoozyUI.UIManager.isSoundOn = on;
        }
    }
}
