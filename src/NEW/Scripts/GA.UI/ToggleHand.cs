/*
 * Settings toggle for the navigation hand, built on IToggleButton. Start labels the stored state
 * as right when it equals defaultValue and left otherwise. ToggleLogic returns left when the
 * current value is the default and right otherwise, and updates the label to match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI
{
    public class ToggleHand : IToggleButton
    {
        public Text onLabel;
        
        // Use this for initialization
        void Start() 
        {
            IToggleButton.ToggleButtonState state = FindState();
            if (state.value.Equals(defaultValue))
            {
                SetHand(true);
            }
            else
            {
                SetHand(false);
            }
        }

        public override string ToggleLogic(string currentToggleValue)
        {
            if (currentToggleValue.Equals(defaultValue))
            {
                SetHand(false);
                return "left";
            }
            else
            {
                SetHand(true);
                return "right";
            }
        }

        private void SetHand(bool right)
        {
            if (right)
            {
                // The label joins two localized strings with a space: the navigation control text
                // followed by the right-side word.
                string text = String.Format("{0} {1}", I2.Loc.ScriptLocalization.Get("settings/navigation_control"), I2.Loc.ScriptLocalization.Get("settings/navigation_right"));
                onLabel.text = text;
            }
            else
            {
                string text = String.Format("{0} {1}", I2.Loc.ScriptLocalization.Get("settings/navigation_control"), I2.Loc.ScriptLocalization.Get("settings/navigation_left"));
                onLabel.text = text;
            }
        }
    }
}
