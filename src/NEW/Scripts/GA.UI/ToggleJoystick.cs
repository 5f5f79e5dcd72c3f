/*
 * Settings button that cycles the joystick mode between float and fixed. The choice is stored in
 * PlayerPrefs under joystick and shown by its localized name. Start builds the mode list, loads
 * the saved mode, or the first mode when none is saved, and listens for language changes to
 * relabel. OnClick moves to the next mode and wraps at the end.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI
{
    public class ToggleJoystick : MonoBase
    {
        public Text onLabel;

        const string playerPrefKey = "joystick";

        /// <summary>
        /// The mode last set, kept so that a language change can relabel without reading
        /// PlayerPrefs.
        /// </summary>
        string currentType;

        List<string> joystickTypes;

        const string joystickFloat = "float";
        const string joystickFixed = "fixed";

        // Use this for initialization
        void Start()
        {
            InitializeTypes();
            LoadValue();
            AddListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, LanguageChange);
        }

        void LanguageChange(EventInfo info)
        {
            SetText(currentType);
        }


        private void InitializeTypes()
        {
            joystickTypes = new List<string>();
            joystickTypes.Add(joystickFloat);
            joystickTypes.Add(joystickFixed);
        }

        private void LoadValue()
        {
            if (!PlayerPrefs.HasKey(playerPrefKey))
            {
                // With no saved value the mode becomes float, and that value is written back to
                // PlayerPrefs.
                SetValue(joystickTypes[0]);
            }
            else
            {
                string type = PlayerPrefs.GetString(playerPrefKey);
                SetValue(type);
            }
        }

        private void SetValue(string type)
        {
            PlayerPrefs.SetString(playerPrefKey, type);
            SetText(type);
            currentType = type;
        }

        private void SetText(string type)
        {
            // A stored string other than the two modes matches no case, so the label is left
            // unchanged.
            switch (type)
            {
                case joystickFloat:
                    onLabel.text = LanguageTools.Translate("settings/joystick_float", true, false, true);  
                    break;
                case joystickFixed:
                    onLabel.text = LanguageTools.Translate("settings/joystick_fixed", true, false, true); 
                    break;
            }
        }

        public void OnClick()
        {
            // FindIndex gives -1 when currentType is not in the list; that is incremented to 0, so
            // an unknown saved value cycles to float.
            int index = joystickTypes.FindIndex(x => x.CompareTo(currentType) == 0);
            if (index < joystickTypes.Count - 1)
            {
                index++;
            }
            else
            {
                // From the last mode, fixed at index 1, the choice wraps back to float at index 0.
                index = 0;
            }
            SetValue(joystickTypes[index]);
        }
    }
}
