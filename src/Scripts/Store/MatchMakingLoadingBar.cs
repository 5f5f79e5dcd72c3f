/*
 * Loads a scene in the background and mirrors its progress on an Image fill, a Slider, or both,
 * whichever is assigned. StartLoading runs LoadScene, which holds scene activation and feeds
 * progress to the bar until Unity reports 0.9, where a held load stops advancing. It then allows
 * activation and fills the bar to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GA
{
    public class MatchMakingLoadingBar : MonoBehaviour
    {
        public Image LoadingBarFill;
        public Slider LoadingSliderFill;
        private float fTime;
        private bool isDone;

        AsyncOperation asyncOperation;

        private void Awake()
        {
            if (LoadingBarFill)
            {
                LoadingBarFill.fillAmount = 0;
            }

            if (LoadingSliderFill)
            {
                LoadingSliderFill.value = 0;
            }
        }

        private void Start()
        {
        }

        IEnumerator LoadScene(string SceneName)
        {
            // The Application loads the Scene in the background as the current Scene runs.
            asyncOperation = SceneManager.LoadSceneAsync(SceneName);

            // Hold activation until the loading bar has been filled
            asyncOperation.allowSceneActivation = false;

            // isDone lets only the first LoadScene run the progress loop and release activation,
            // and later calls skip it.
            if (!isDone)
            {
                isDone = true;
                // Progress fills from 0 toward 0.9 here, then PostLoading jumps both bars to 1.
                while (asyncOperation.progress < 0.9f)
                {
                    FillLoadingBar(asyncOperation.progress);
                    yield return null;
                }

                asyncOperation.allowSceneActivation = true;
                PostLoading();
            }
        }

        public void StartLoading(string SceneName)
        {
            StartCoroutine(LoadScene(SceneName));
        }

        public void FillLoadingBar(float progress)
        {
            if (LoadingBarFill)
            {
                LoadingBarFill.fillAmount = progress;
            }

            if (LoadingSliderFill)
            {
                LoadingSliderFill.value = progress;
            }
        }

        void PostLoading()
        {
            if (LoadingBarFill)
            {
                LoadingBarFill.fillAmount = 1;
            }

            if (LoadingSliderFill)
            {
                LoadingSliderFill.value = 1;
            }
        }
    }
}
