/*
 * Draws the splash screen loading bar as seven equal slices. Each loading step fills up to its own
 * slice, and the seventh slice is driven by the scene-load progress that SplashFlow reports. Start
 * hooks that callback into the SplashFlow on the same object, resets the bar and hides it for six
 * seconds through a coroutine. Setting currentLoadingStep stores the step and redraws the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace GA
{

    public class SplashLoading : MonoBehaviour
    {
        SplashLoadingType loadingType = SplashLoadingType.kInit;

        /// <summary>
        /// Assigning this property redraws the bar. Changes should go through it rather than
        /// through loadingType.
        /// </summary>
        public SplashLoadingType currentLoadingStep
        {
            get
            {
                return loadingType;
            }

            set
            {
                loadingType = value;
                OnLoadingStepChanged(value);
            }
        }

        public LoadingBar loadingbar;

        public SplashFlow splashFlow;

        [SerializeField]
        SplashLoadingStepInfo[] loadingStepsInfo;


        /// <summary>
        /// Set to 1/7 in Start. The setter call at the top of Start runs while this is still 0, so
        /// that first draw is an empty bar.
        /// </summary>
        float eachLodingFillAmount;
        float currentLoadingProgress;

        // Use this for initialization
        void Start()
        {
            // This overwrites any value assigned in the Inspector with the SplashFlow on this
            // GameObject, which must exist.
            splashFlow = GetComponent<SplashFlow>();

            // Hooking the callback here, before any scene load starts, lets SplashFlow report
            // every progress frame.
            splashFlow.SceneLoadingProgressCallback = SceneLoadingProgressCallback;

            currentLoadingStep = SplashLoadingType.kInit;
            currentLoadingProgress = 0;
            // Seven equal slices: six for the loading steps and one for the final scene load.
            eachLodingFillAmount = 1.0f / 7;
            loadingbar.SetFillAmount(0);

            // hide loading bar first
            if (loadingbar != null)
            {
                loadingbar.gameObject.SetActive(false);
            }

            // Six seconds matches SplashFlow's default delayTimer.
            StartCoroutine("WaitAnimationEnd");
        }

        private void OnLoadingStepChanged(SplashLoadingType type)
        {
            DisplayLoadingText(type);
            DisplayLoadingProgressBar(type);
        }

        private void DisplayLoadingText(SplashLoadingType type)
        {
        }

        private void DisplayLoadingProgressBar(SplashLoadingType type)
        {
            // A step whose integer value is n fills (n+1)/7 of the bar. For example, n = 2 gives
            // 3/7, about 0.43.
            DisplayLoadingProgressBar(eachLodingFillAmount * ((int)type + 1));
        }

        private void DisplayLoadingProgressBar(float progress)
        {
            if (loadingbar != null)
            {
                loadingbar.SetFillAmount(progress);
            }
        }

        public void SceneLoadingProgressCallback(float progress)
        {
            // Scene progress is clamped to one slice and added after the first six. Progress 0.1
            // gives about 0.857 + 0.1 = 0.957. Any value of 1/7 or more, including SplashFlow's
            // final 1, gives a full bar.
            float remainingProgressAmount = Mathf.Clamp(progress, 0, eachLodingFillAmount);
            var offsetAmount = eachLodingFillAmount * 6;

            DisplayLoadingProgressBar(offsetAmount + remainingProgressAmount);
        }

        IEnumerator WaitAnimationEnd() {
            yield return new WaitForSeconds(6);

            if(loadingbar != null) {
                loadingbar.gameObject.SetActive(true);
            }
        }
    }
}
