using UnityEngine;
using UnityEngine.UI;

namespace GA.UI
{
    public class CompatibilitySlider : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float projectedFill;                 // Progess ring of the filler to increment to
        /// <summary>
        /// Both visuals start at 1, so the bars drain from full toward their targets over the first
        /// frames.
        /// </summary>
        private float projectedFillVisual = 1f;     // Lerper to increment to the progress ring

        public Image currentFillImage;              // The image for the current fill source
        public Image projectedFillImage;            // The image for the future fill source
        private Sprite currentFillSprite;           // For quick and dirty change of sprite
        private Sprite projectedFillSprite;         // For quick and dirty Modification of sprite

        [Range(0f, 1f)]
        public float currentFill = 0.5f;            // The current fill amount of the slider
        private float currentFillVisual = 1f;       // The value lerper for smooth and graceful increment
        public float fillSpeed = 0.1f;              // The speed of the lerper

        public Color projectColourMore;             // When projection exceeds current amount
        public Color projectColourLess;             // When projection is less than current amount
        public Color normalColour;

        // Use this for initialization
        void Start()
        {
            currentFillSprite = currentFillImage.sprite;
            projectedFillSprite = projectedFillImage.sprite;
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame closes fillSpeed of the remaining gap, so speed depends on frame rate.
            // Going from 1 toward 0.5 at 0.1, the first frame gives 0.95.
            currentFillVisual = Mathf.Lerp(currentFillVisual, currentFill, fillSpeed);
            projectedFillVisual = Mathf.Lerp(projectedFillVisual, projectedFill, fillSpeed);

            currentFillImage.fillAmount = currentFillVisual;
            projectedFillImage.fillAmount = projectedFillVisual;

            SetFillerLayer();
        }

        /// <summary>
        /// Animates both fills to the value, while SetSlider jumps there at once.
        /// </summary>
        public void SetFill(float value)
        {
            currentFill = value;
            projectedFill = value;
        }

        public void SetSlider(float value)
        {
            currentFill = value;
            projectedFill = value;

            currentFillVisual = value;
            projectedFillVisual = value;
        }

        private void SetFillerLayer()
        {
            // If the future projected fill amount is greater than the current fill, show the future on top
            if (projectedFillImage.fillAmount >= currentFillImage.fillAmount)
            {
                currentFillImage.sprite = currentFillSprite;
                projectedFillImage.sprite = projectedFillSprite;

                currentFillImage.color = normalColour;
                projectedFillImage.color = projectColourMore;

                // Later siblings draw over earlier ones, so here the projected image sits behind
                // the current one.
                projectedFillImage.transform.SetAsFirstSibling();
            }
            else // else if its less, then show current on top
            {
                // The sprites are swapped between the two images; the originals saved in Start let
                // the first branch swap them back.
                currentFillImage.sprite = projectedFillSprite;
                projectedFillImage.sprite = currentFillSprite;

                currentFillImage.color = projectColourLess;
                projectedFillImage.color = normalColour;

                projectedFillImage.transform.SetAsLastSibling();
            }
        }
    }
}
