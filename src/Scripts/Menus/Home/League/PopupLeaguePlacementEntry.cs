/*
 * One row of the league placement board. Init writes the placement, name and score and picks a
 * place-specific icon for places 1 to 3, or a shared icon otherwise. SetVisible shows or hides the
 * row through its CanvasGroup alpha, either at once or by a fade coroutine, and records the target
 * state in IsVisible.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI.League
{
    public class PopupLeaguePlacementEntry : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public Image placementImage;
        public Text placementText;
        public Text nameText;
        public Text scoreText;

        public GameObject [] userIndicatorObjects;

        public float fadeSpeed = 1f;

        private Coroutine currentRoutine;
        private bool isVisible;

        /// <summary>
        /// Reports the last requested visibility, which may still be mid-fade.
        /// </summary>
        public bool IsVisible { get { return isVisible; } }

        public void Init(int placement, string playerName, int playerScore)
        {
            nameText.text = playerName;
            scoreText.text = playerScore.ToString();
            placementText.text = placement.ToString();

            // Every Init switches the indicators off, and the caller turns them on for the local
            // player's row afterwards.
            SetUserIndicatorActive(false);
            SetPlacementImage(placement);
        }

        public void SetUserIndicatorActive(bool active)
        {
            for (int i = 0; i < userIndicatorObjects.Length; ++i)
            {
                userIndicatorObjects[i].SetActive(active);
            }
        }

        public void SetVisible(bool visible, bool animated)
        {
            // Without animation the alpha is set directly. With animation, a fade starts only when
            // the target differs from the current state, and it replaces any fade in progress.
            if (!animated)
            {
                canvasGroup.alpha = visible ? 1f : 0f;
            }
            else
            if (visible != isVisible)
            {
                if (currentRoutine != null)
                {
                    StopCoroutine(currentRoutine);
                }
                currentRoutine = visible ? StartCoroutine(FadeIn()) : StartCoroutine(FadeOut());
            }
            isVisible = visible;
        }

        private IEnumerator FadeIn()
        {
            float a = canvasGroup.alpha;
            while (a < 1.0f)
            {
                // At fadeSpeed 1, a fade from 0 takes about one second. The last frame may pass 1,
                // so the alpha is set to exactly 1 afterwards.
                a += fadeSpeed * Time.deltaTime;
                canvasGroup.alpha = a;
                yield return null;
            }
            canvasGroup.alpha = 1f;
        }

        private IEnumerator FadeOut()
        {
            float a = canvasGroup.alpha;
            while (a > 0.0f)
            {
                a -= fadeSpeed * Time.deltaTime;
                canvasGroup.alpha = a;
                yield return null;
            }
            canvasGroup.alpha = 0f;
        }

        private void SetPlacementImage(int placement)
        {
            // Places 1, 2 and 3 use their own icon ids in the 'league' group, and every other
            // place shares one. A missing icon keeps the current sprite and logs a warning.
            IconResource.Item icon = null;
            switch (placement)
            {
                case 1:
                    icon = IconResourceContainer.Get.GetItem("league_result_placement_1", "league");
                    break;
                case 2:
                    icon = IconResourceContainer.Get.GetItem("league_result_placement_2", "league");
                    break;
                case 3:
                    icon = IconResourceContainer.Get.GetItem("league_result_placement_3", "league");
                    break;
                default:
                    icon = IconResourceContainer.Get.GetItem("league_result_placement_other", "league");
                    break;
            }

            if (icon != null)
            {
                placementImage.sprite = icon.image;
            }
            else
            {
                Debug.LogWarning("PopupLeaguePlacementEntry: Couldn't get an icon resource.");
            }
        }
    }
}
