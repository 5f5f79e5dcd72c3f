using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class UIFanPoints : MonoBehaviour
    {
        public static UIFanPoints Instance;

        public Dictionary<int, UIFanPointPanel> panels = new Dictionary<int, UIFanPointPanel>();

        public UIFanPointPanel[] tutorialPanels = new UIFanPointPanel[0];

        void Awake()
        {
            Instance = this;
            for (int i = 0; i < tutorialPanels.Length; i++)
                panels[i] = tutorialPanels[i];
        }

        public string GetTutorialBotName(int battlerId)
        {
            UIFanPointPanel panel;
            if (panels.TryGetValue(battlerId, out panel))
                return panel.playerNameText.text;
            return "Bot " + battlerId;
        }

        public void Tutorial_UpdatePoints(int battlerId, float points)
        {
            UIFanPointPanel panel;
            if (panels.TryGetValue(battlerId, out panel))
                panel.fanpoint.text = Mathf.CeilToInt(points).ToString();
        }
    }
}
