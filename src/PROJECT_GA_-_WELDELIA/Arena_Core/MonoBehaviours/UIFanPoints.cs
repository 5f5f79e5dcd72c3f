using UnityEngine;

namespace GA
{
    public class UIFanPoints : MonoBehaviour
    {
        public static UIFanPoints Instance;

        public string[] tutorialBotNames = new string[0];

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
    }
}
