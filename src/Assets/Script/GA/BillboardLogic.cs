/*
 * Shows a short popup message that scales up from zero, stays for a set time, then scales back
 * down. Other code reaches it through the static Instance set in Awake and calls ShowBillboard. A
 * request made while a popup is in progress is ignored, not queued. The scaling is done with
 * DOTween scale tweens, and Start sets the scale to zero so the popup starts hidden.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace GA
{
    public class BillboardLogic : MonoBehaviour
    {
        public static BillboardLogic Instance = null;
        bool isShowing = false;

        [SerializeField]
        UnityEngine.CanvasGroup canvasGroup = null;
        [SerializeField]
        UnityEngine.UI.Image image = null;
        [SerializeField]
        UnityEngine.UI.Text content = null;
        [SerializeField]
        UnityEngine.UI.Text header = null;

        /// <summary>
        /// Content-only overload that passes a null header, so the existing header text is left
        /// unchanged.
        /// </summary>
        public void ShowBillboard(string content = "", float fadeInTime = 0.1f, float duration = 1.0f, float fadeOutTime = 0.25f)
        {
            ShowBillboard(content, null, fadeInTime, duration, fadeOutTime);
        }

        public void ShowBillboard(string content = "", string header = null, float fadeInTime = 0.1f, float duration = 1.0f, float fadeOutTime = 0.25f)
        {
            // The busy flag is checked here and set inside the coroutine.
            if (isShowing == false)
                StartCoroutine(_ShowBillboard(content, header, fadeInTime, duration, fadeOutTime));
        }


        IEnumerator _ShowBillboard(string content = "", string header = null, float fadeInTime = 0.1f, float duration = 1.0f, float fadeOutTime = 0.25f)
        {
            isShowing = true;
            this.content.text = content;
            // A null header keeps whatever header text was shown last.
            if (header != null && header != null)
            {
                this.header.text = header;
            }
            FadeIn(fadeInTime);

            yield return new WaitForSeconds(duration);

            // The flag is cleared right after the scale-down tween starts, so a new request can
            // begin while the old popup is still shrinking.
            FadeOut(fadeOutTime);
            isShowing = false;
        }

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            InitComponent();
            Resize();
        }

        /// <summary>
        /// Serialized references win; the lookups only fill fields left empty, and content takes
        /// the first Text found among the children.
        /// </summary>
        void InitComponent()
        {
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }

            if (image == null)
            {
                image = GetComponentInChildren<UnityEngine.UI.Image>();
            }

            if (content == null)
            {
                content = GetComponentInChildren<UnityEngine.UI.Text>();
            }
        }

        private void Resize()
        {
            transform.localScale = new Vector3(0, 0, 0);
        }


        void FadeIn(float duration)
        {
            StartCoroutine(_FadeIn(duration));
        }

        /// <summary>
        /// Starts the tween and ends at once, so the caller does not wait for the scale to finish.
        /// </summary>
        IEnumerator _FadeIn(float duration = 1.0f)
        {
            transform.DOScale(Vector3.one, duration);
            yield break;
        }

        void FadeOut(float duration)
        {
            StartCoroutine(_FadeOut(duration));
        }

        IEnumerator _FadeOut(float duration = 1.0f)
        {
            transform.DOScale(Vector3.zero, duration);
            yield break;
        }
    }
}
