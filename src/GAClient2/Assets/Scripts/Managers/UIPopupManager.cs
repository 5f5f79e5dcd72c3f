using UnityEngine;

namespace GA
{
    public class UIPopupManager : MonoBehaviour
    {
        public static UIPopupManager Instance;

        public GlobalPopup globalPopup;

        void Awake()
        {
            Instance = this;
        }

        public GlobalPopup OpenGlobalPopup()
        {
            globalPopup.gameObject.SetActive(true);
            return globalPopup;
        }
    }
}
