using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class LoadingDots : MonoBehaviour
    {
        public Text dotsText;
        public float interval = 0.5f;

        private int count;

        public void PlayAnimation()
        {
            count = 0;
            InvokeRepeating("NextDot", 0f, interval);
        }

        public void StopAnimation()
        {
            CancelInvoke("NextDot");
            if (dotsText != null) dotsText.text = string.Empty;
        }

        void NextDot()
        {
            count = (count + 1) % 4;
            if (dotsText != null) dotsText.text = new string('.', count);
        }
    }
}
