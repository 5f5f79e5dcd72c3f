using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class UIFanPoints : MonoBehaviour
    {
        public static UIFanPoints Instance;

        public Dictionary<int, UIFanPointPanel> panels = new Dictionary<int, UIFanPointPanel>();

        public string[] tutorialBotNames = new string[0];
        public Text[] tutorialPointTexts = new Text[0];

        void Awake()
        {
            Instance = this;
        }

        public string GetTutorialBotName(int battlerId)
        {
            if (battlerId >= 0 && battlerId < tutorialBotNames.Length)
                return tutorialBotNames[battlerId];
            return "Bot " + battlerId;
        }

        public void Tutorial_UpdatePoints(int battlerId, float points)
        {
            if (battlerId >= 0 && battlerId < tutorialPointTexts.Length)
                tutorialPointTexts[battlerId].text = Mathf.FloorToInt(points).ToString();
        }
    }
}
