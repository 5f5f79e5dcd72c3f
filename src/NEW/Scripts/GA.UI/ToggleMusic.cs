/*
 * Settings toggle for music that uses IToggleButton's string state of on or off. SetMusic applies
 * the choice in four places: PersistentAudioSettings.MusicMuted, both sprite swaps, the localized
 * label and DoozyUI's music state. Start applies the stored state and listens for language
 * changes, and OnDestroy removes that listener. ToggleLogic returns the new state.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

namespace GA.UI
{
    public class ToggleMusic : IToggleButton
    {
        public Text onLabel;
        public SpriteSwap musicIcon;
        // Use this for initialization
        void Start()
        {
            IToggleButton.ToggleButtonState state = FindState();
            // Any stored value other than on is treated as off.
            if (state.value.Equals("on"))
            {
                SetMusic(true);
            }
            else
            {
                SetMusic(false);
            }
            Notification.AddListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, LanguageChange);
        }

        void OnDestroy()
        {
            Notification.RemoveListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, LanguageChange);
        }

        public void LanguageChange(EventInfo info)
        {
            // The label is rebuilt from PlayerPrefs under playerPrefKey, with the same trailing
            // space that SetMusic uses.
            if (PlayerPrefs.GetString(playerPrefKey).Equals("on"))
            { 
                onLabel.text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/music"), ScriptLocalization.Get("settings/volume_on"));
            }
            else
            {

                onLabel.text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/music"), ScriptLocalization.Get("settings/volume_off"));
            }
        }

        public override string ToggleLogic(string currentToggleValue)
        {
            // The value flips from on to off, and anything else becomes on.
            if (currentToggleValue.Equals("on"))
            {
                SetMusic(false);
                return "off";
            }
            else
            {
                SetMusic(true);
                return "on";
            }
        }

        private void SetMusic(bool on)
        {
            // The mute flag is the inverse of on, so turning music on sets MusicMuted to false.
            PersistentAudioSettings.MusicMuted = !on;

            if (on)
            {
                // Sprite index 0 means on and 1 means off, for both this button and the separate
                // music icon.
                Set(0);
                musicIcon.Set(0);
                string text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/music"), ScriptLocalization.Get("settings/volume_on"));
                onLabel.text = text;
                // DoozyUI's ToggleMusic flips the state, so it is called only when isMusicOn
                // differs from the wanted value.
                if (!DoozyUI.UIManager.isMusicOn)
                {
                    DoozyUI.UIManager.ToggleMusic();
                }
            }
            else
            {
                Set(1);
                musicIcon.Set(1);
                string text = String.Format("{0} {1} ", ScriptLocalization.Get("settings/music"), ScriptLocalization.Get("settings/volume_off"));
                onLabel.text = text;
                if (DoozyUI.UIManager.isMusicOn)
                {
                    DoozyUI.UIManager.ToggleMusic();
                }
            }
        }
    }
}
