/*
 * Eases a sibling Slider toward a target value over a set time. ShiftSlider stores the target and
 * duration and starts a coroutine. Each frame, the coroutine lerps the slider from its current
 * value toward the target using a sine-eased fraction, and Start animates the slider to 1 over one
 * second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI
{
    [RequireComponent(typeof(Slider))]
    public class AnimateSliderBar : MonoBehaviour
    {
        private Slider slider;
        private float currentLerpTime;
        private float lerpTime;
        private float targetValue;

        void Start()
        {
            slider = GetComponent<Slider>();
            ShiftSlider(1, 1.0f);
        }

        public void SetSlider(float toPercent)
        {
            slider.value = toPercent;
        }

        /// <summary>
        /// The timer fields are shared, so a second call resets the time that any Animate already
        /// running also reads. A duration of 0 or less skips the loop, and the slider does not
        /// move.
        /// </summary>
        public void ShiftSlider(float toPercent, float timeSeconds)
        {
            lerpTime = timeSeconds;
            currentLerpTime = 0;
            targetValue = toPercent;

            StartCoroutine(Animate());
        }
        
        IEnumerator Animate()
        {
            while (currentLerpTime < lerpTime)
            {
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                }

                // The fraction t is clamped to 1 on the last frame, so the final Lerp lands
                // exactly on targetValue. For example, 0.5 s into a 1 s shift, t = sin(0.25π),
                // about 0.71.
                float t = currentLerpTime / lerpTime;
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                slider.value = Mathf.Lerp(slider.value, targetValue, t);

                yield return null;
            }
        }
    }
}
