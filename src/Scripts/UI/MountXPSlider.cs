/*
 * Shows a mount's experience toward its next level on a UI Slider, with a progress label, a
 * max-level label, and fill sprites that switch to alternate art once the bar is full. Init reads
 * the mount from PlayerCloud and sets the bar to the XP earned within the current level.
 * AnimateGain then tweens the bar from an earlier value in a coroutine, showing a level-up arrow
 * when the bar fills. Tutorial_ScriptSlider and SetResult set the values directly from their
 * callers.
 */
using UnityEngine;
using IconResourceContainer = GA.IconResourceContainer;
using System.Collections;
using GA;
using I2.Loc;
namespace GA.UI
{
	[RequireComponent(typeof(UnityEngine.UI.Slider))]
	public class MountXPSlider : MonoBehaviour
	{
		private const string ANIM_ARROW = "anim_GenericPopIn";
		
		public UnityEngine.UI.Slider slider;
		
		public UnityEngine.UI.Image fillImage;
		public UnityEngine.UI.Image fillCapLeftImage;
		public UnityEngine.UI.Image fillCapRightImage;
		public Animator levelUpArrowAnimator;
		public UnityEngine.UI.Text textProgress;
		public string textFormat = "{0} / {1}";
		
		public UnityEngine.UI.Text textMax;
		
		public float animationDelay = 0.35f;
		public float animationTime = 1.0f;
		
		public string myMountID;
	
		int myMountLevel;

		private float currentXP;
		private float nextXP;
		private float baseXP;

		
		MountItem mount;
		
		int mountMaxLevel;
		
		float displayCurrent;
		float displayStart;
		float displayTarget;
		
		/// <summary>
		/// Init, Tutorial_ScriptSlider and SetResult fetch the slider again when it is null,
		/// because they can run before Start.
		/// </summary>
		void Start()
		{
	        slider = GetComponent<UnityEngine.UI.Slider>();
		}
		public void Init(string mountID)
		{
			mount = PlayerCloud.GetMountItem (mountID);
			if (mount == null)
				return;
			
			baseXP = 0f;
			// Values are relative to the current level: if level 3 needs 100 total XP, level 4
			// needs 250 and the mount has 160, the bar runs from 0 to 150 with a value of 60.
			nextXP = MetaCloud.GetMountTotalXPAtLevel(mount.level + 1);
			
			int prev = MetaCloud.GetMountTotalXPAtLevel(mount.level);
			currentXP = mount.xp - prev;
			nextXP -= prev;

			GA.Modules.Mount.MountConfigData mfd = MetaCloud.GetMountModuleInfo();
			mountMaxLevel = mfd.maxLevel;
			
			if (slider == null)
				slider = GetComponent<UnityEngine.UI.Slider>();
			
			slider.minValue = baseXP;
			slider.maxValue = nextXP;
			slider.value = currentXP;
			
			levelUpArrowAnimator.gameObject.SetActive(false);

			// At max level the bar is pinned full on a 0-to-1 range, and the localized max label
			// replaces the numbers.
			if (mount.level == mountMaxLevel)
			{
				textProgress.gameObject.SetActive(false);
				if (textMax != null)
				{
					textMax.gameObject.SetActive(true);
					textMax.text = ScriptLocalization.Get("beasts/collection_max").ToUpper();
				}
				
				slider.minValue = 0f;
				slider.maxValue = 1f;
				slider.value = 1f;
			}
			else
			{
				if (textMax != null)
				{
					textMax.gameObject.SetActive(false);
				}
				textProgress.gameObject.SetActive(true);
				textProgress.text = string.Format(textFormat, currentXP, nextXP);
			}

			// Alternate sprites mark a full bar, matching the sprite switch in AnimateRoutine.
			if(slider.value < slider.maxValue)
			{
				this.fillImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_fill").image;
				this.fillCapLeftImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").image;
				this.fillCapRightImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").image;
			}
			else
			{
				this.fillImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_fill").alternateSprite;
				this.fillCapLeftImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").alternateSprite;
				this.fillCapRightImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").alternateSprite;
			}

			if (TutorialManager.Instance != null)
			{
				Debug.Log("Init the xpslider. " + TutorialManager.Instance.tutorialTimeElapsed);
			}
		}

		/// <summary>
		/// With subtractedFromTotal, currentXP already includes the gain, so the tween runs from
		/// currentXP minus amount up to currentXP; otherwise it runs upward from currentXP.
		/// Requires mount to be set by Init, and does nothing at max level.
		/// </summary>
		public void AnimateGain(float amount, bool subtractedFromTotal = true)
		{
			if (mount.level == mountMaxLevel)
				return;
			
			if (subtractedFromTotal)
			{
				displayStart = currentXP - amount;
				displayTarget = currentXP;
			}
			else
			{
				displayStart = currentXP;
				displayTarget = currentXP + amount;
			}
			
			displayCurrent = displayStart;

			StartCoroutine(AnimateRoutine());
		}
		
		/// <summary>
		/// Waits animationDelay seconds, then lerps over animationTime seconds; with the defaults
		/// of 0.35 and 1.0, the display is halfway at 0.85 s. The label shows the value rounded up.
		/// </summary>
		IEnumerator AnimateRoutine()
		{
			bool filledMode = false;
			float time = 0f;
			while (true)
			{
				time += Time.deltaTime;
				if (time >= animationDelay)
				{
					float t = Mathf.Clamp01((time - animationDelay) / animationTime);
					displayCurrent = Mathf.Lerp(displayStart, displayTarget, t);
					int c = Mathf.CeilToInt(displayCurrent);
					textProgress.text = string.Format(textFormat, c, slider.maxValue);
					// Reaching the maximum pins the slider full and, only on the first such frame,
					// plays the arrow and swaps to the alternate sprites.
					if (c >= slider.maxValue)
					{
						slider.value = slider.maxValue;

						if (!filledMode)
						{
							filledMode = true;
							levelUpArrowAnimator.gameObject.SetActive(true);
							levelUpArrowAnimator.Play(ANIM_ARROW, -1, 0f);

							this.fillImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_fill").alternateSprite;
							this.fillCapLeftImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").alternateSprite;
							this.fillCapRightImage.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap").alternateSprite;
						}
					}
					else
						slider.value = displayCurrent;
					
					// Clamp01 makes t exactly 1 once the full time has passed, which ends the
					// loop.
					if (t == 1f)
						break;
				}
				yield return null;
			}
		}
		
		public void Tutorial_ScriptSlider(int curr, int max)
		{
			baseXP = 0f;

			currentXP = curr;
			nextXP = (float)max;

			if (slider == null)
				slider = GetComponent<UnityEngine.UI.Slider>();

			slider.minValue = baseXP;
			slider.maxValue = nextXP;
			slider.value = currentXP;
			
			textProgress.text = string.Format(textFormat, currentXP, nextXP);
			
			if (textMax != null)
			{
				textMax.gameObject.SetActive(false);
			}
		}
		
        public void AnimUpdate()
        {
            if (slider.enabled && this.enabled)
            {
                StartCoroutine(AnimationRoutine());
            }
        }

        /// <summary>
        /// Adds 0.1 per frame; the Slider clamps its value to maxValue, which ends the loop.
        /// </summary>
        IEnumerator AnimationRoutine()
        {
            while (slider.value < slider.maxValue)
            {
                slider.value += 0.1f;
                yield return null;
            }
        }

        public void LevelUp()
        {
            AnimUpdate();
        }

        /// <summary>
        /// The bar value drops the fractional part of cur (7.9 shows as 7), while the label prints
        /// cur as given.
        /// </summary>
        public void SetResult(float cur, float min, float max)
        {
			if (slider == null)
				slider = GetComponent<UnityEngine.UI.Slider>();
			
			slider.minValue = 0f;
			slider.maxValue = max;
			slider.value = (float)((int)cur);

			string maxTxt = max.ToString();

			if (mount != null && mount.level == mountMaxLevel)
			{
				textProgress.gameObject.SetActive(false);
				if (textMax != null)
				{
					textMax.gameObject.SetActive(true);
					textMax.text = ScriptLocalization.Get("beasts/collection_max").ToUpper();
				}

				slider.value = slider.maxValue;
				slider.minValue = 0f;
				slider.maxValue = 1f;
				slider.value = 1f;
			}
			else
			{
				if (textMax != null)
				{
					textMax.gameObject.SetActive(false);
				}
				textProgress.gameObject.SetActive(true);
				textProgress.text = string.Format(textFormat, cur, maxTxt);
			}
        }
	}

}
