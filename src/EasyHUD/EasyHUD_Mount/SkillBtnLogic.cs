/*
 * Drives one mount skill button: pointer down, exit and click are passed to the mount's
 * MountSkillManager with this button's index, and every frame the Image fill follows the matching
 * skill's active or cooldown timer. Setup runs 0.1 seconds after Start: it reads the index from
 * the GameObject's name, gets the "MountRoot" transform through FindRoot, and takes MountStats and
 * MountSkillManager from it. Until then, skill, image and the manager hold only their serialized
 * values, which Update and the input handlers rely on. A button whose index has no skill in the
 * mount's list destroys itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GA.Utils;
using GA.Network;
using GA.Db;

namespace GA {
    public class SkillBtnLogic : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler {
        [SerializeField]
        private int skillIndex;
        [SerializeField]
        private Image image;
        [SerializeField]
        private GameObject bearChargeBlock;
        [SerializeField]
        private Skill skill;
        [SerializeField]
        private Transform root;
        [SerializeField]
        private MountStats mountStats;
        [SerializeField]
        private MountSkillManager mountSkillManager;

        [SerializeField]
        private Sprite[] iconArray;


        #region "Input"

        public void OnPointerDown(PointerEventData eventData) {
            // Input is ignored until setup has found the manager, or while that manager component
            // is disabled.
            if (mountSkillManager != null && mountSkillManager.enabled) {
                mountSkillManager.OnPress_Skill(skillIndex);
            }
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (mountSkillManager != null && mountSkillManager.enabled) {
                mountSkillManager.OnExit_Skill(skillIndex);
            }
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (mountSkillManager != null && mountSkillManager.enabled) {
                mountSkillManager.OnClick_Skill(skillIndex);
            }
        }

        #endregion

        // Use this for initialization
        void Start() {
            StartCoroutine(InitComponent(0.1f));
        }
        IEnumerator InitComponent(float delay) {
            yield return new WaitForSeconds(delay);
            // The object's name must be a plain integer such as "0" or "2"; any other name makes
            // int.Parse throw and ends the coroutine here.
            skillIndex = int.Parse(name);
            image = GetComponent<Image>();
            FindRoot.GetRootByTag("MountRoot", transform, out root);
            mountStats = root.GetComponent<MountStats>();
            mountSkillManager = root.GetComponent<MountSkillManager>();

            // Keeps the button only when the index is inside the skill list: with two skills,
            // buttons "0" and "1" stay and "2" is destroyed.
            if (mountStats.Skill.skillList.Length >= skillIndex + 1) {
                skill = mountStats.Skill.skillList[skillIndex];
                image.enabled = true;
                // Each sprite whose name contains the mount type text is assigned in turn, so the
                // last match in iconArray wins.
                foreach (Sprite sprite in iconArray) {
                    if (sprite.name.Contains(mountStats.MountType.ToString())) {
                        image.sprite = sprite;
                    }
                }
            } else {
                Destroy(gameObject);
            }
        }


        public void Refresh() {
            // An active skill takes priority over cooling; when neither flag is set the fill is
            // left as it was.
            if (skill.activate) {
                RefreshByDuration();
            } else if (skill.cooling) {
                RefreshByCooldown();
            }
        }


        // Update is called once per frame
        void Update() {
            Refresh();
        }


        public void RefreshByCooldown() {
            // Fill is the plain ratio of counter to cooldown: counter 3 with cooldown 6 gives 0.5.
            float fill = (skill.cooldown_counter) / (skill.cooldown);
            image.fillAmount = fill;
        }

        void RefreshByDuration() {
            float fill = (skill.duration_counter) / (skill.effect_duration);
            // The ratio is inverted so the fill drains as the counter rises: duration_counter 2 of
            // effect_duration 8 gives 0.75.
            image.fillAmount = 1 - fill;
        }


        /// <summary>
        /// The manager resets its skills first, so the duration fill drawn next reflects the reset
        /// counters.
        /// </summary>
        public void ForceRefresh_Tutorial() {
            mountSkillManager.ForceResetSkills_Tutorial();
            RefreshByDuration();




            print(skill.duration_counter + "," + skill.effect_duration);
        }


        public void DisplayUnclickable(bool unclickable) {
            // The block object is shown when unclickable is true and hidden when it is false.
            bearChargeBlock.SetActive(unclickable);

        }


    }
}
