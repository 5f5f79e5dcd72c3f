/*
 * Overlay button for the Burrow skill: clicking it stops the skill, and it is visible only while
 * that skill is active. Setup waits 0.5 seconds, finds the "MountRoot" transform, reads the skill
 * from the parent's NetworkSkillBtnLogic and destroys itself when that skill is not Burrow;
 * otherwise it picks the sprite matching the mount type. Each frame RefreshEnable compares
 * skill.activate with the isHide flag, so hiding and showing happen only when the state changes:
 * hiding is immediate, showing is delayed by half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GA.Network;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace GA {
using GA.Db;
    public class SkillBtn_Overlay : MonoBehaviour, IPointerClickHandler {

        [SerializeField]
        private bool isHide = false;
        [SerializeField]
        private List<Sprite> skillImages;
        [SerializeField]
        private Skill skill;
        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private Transform root;
        [SerializeField]
        private MountStats mountStats;
        [SerializeField]
        private NetworkMountSkillManager networkMountSkillManager;
        [SerializeField]
        private NetworkSkillBtnLogic networkSkillBtnLogic;
        public void OnPointerClick(PointerEventData eventData) {
            int skillType = (int)skill.skillType;
            // A stop packet carrying the skill type as an int is sent only for skill types other
            // than Burrow, while the local player's stop handler runs for every type.
            if (skill.skillType != SkillType.Burrow) {
                GAPacket packet = new GAPacket(CustomEventCode.PLAYER_SKILL_STOP);
                packet.SetInt(skillType);
                PhotonNetwork.Instance.Send(packet);
            }

            PhotonNetwork.Instance.LocalPlayer.Attacker_OnSkillStopped(skillType);
        }

        // Use this for initialization
        void Start() {
            StartCoroutine(InitComponent(0.5f));
        }
                
        IEnumerator InitComponent(float delay) {
            yield return new WaitForSeconds(delay);
            canvasGroup = GetComponent<CanvasGroup>();
            FindRoot.GetRootByTag("MountRoot", transform, out root);
            mountStats = root.GetComponent<MountStats>();
            networkMountSkillManager = root.GetComponent<NetworkMountSkillManager>();
            networkSkillBtnLogic = transform.parent.GetComponent<NetworkSkillBtnLogic>();
            skill = networkSkillBtnLogic.BtnSkill;
            // Destroy takes effect at the end of the frame, so the sprite loop below still runs on
            // an object that is being removed.
            if (skill.skillType != SkillType.Burrow) {
                Destroy(gameObject);
            }
            // The last sprite whose name contains the mount type wins.
            foreach (Sprite sprite in skillImages) {
                if (sprite.name.Contains(mountStats.MountType.ToString())) {
                    GetComponent<Image>().sprite = sprite;
                }
            }
        }
        // Update is called once per frame
        void Update() {
            RefreshEnable();
        }

        void RefreshEnable() {
            if (skill.activate) {
                // isHide starts false, so the first frame with an inactive skill hides the button
                // at once.
                if (isHide) {
                    isHide = false;
                    // Invoke looks the method up by its name string, so renaming EnableButton
                    // would stop the button from ever being shown again without a compile error.
                    Invoke("EnableButton", 0.5f);
                }
            } else {
                if (!isHide)
                {
                    isHide = true;
                    DisableButton();
                }
            }
        }

        void EnableButton() {
            GetComponent<Image>().enabled = true;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        void DisableButton() {
            
            GetComponent<Image>().enabled = false;
            // canvasGroup is only filled in by the delayed setup, so it is checked here; the Image
            // is looked up on every call.
            if (canvasGroup != null) { 
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }
    }
}
