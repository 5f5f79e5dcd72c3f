/*
 * Drives a hidden button that only exists for mounts whose first skill is Pounce. After a short
 * delay, it finds the mount root and takes that skill. While the skill is deferred, the button
 * turns on one second later, and clicking it sends a leapAttackStop packet with the skill type
 * over the network. It then tells the local player that the skill stopped. When the skill is no
 * longer deferred, the button is hidden again.
 */
using GA;
using GA.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GA
{
    public class InvisibleSkillBtnLogic : MonoBehaviour, IPointerClickHandler
    {
        // UI State
        [SerializeField]
        bool enable = false;

        [SerializeField]
        GA.Db.Skill skill;

        [SerializeField]
        Transform root = null;
        [SerializeField]
        MountStats mountStats = null;
        [SerializeField]
        UnityEngine.CanvasGroup canvasGroup = null;
        [SerializeField]
        NetworkMountSkillManager networkMountSkillManager = null;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks count only while the skill is waiting to be finished; the button hides itself
            // at once to stop a second send.
            if (skill.deferred)
            {
                DisableButton();
                GAPacket packet = new GAPacket(CustomEventCode.leapAttackStop, null, true, null);
                int skillType = (int)skill.skillType;
                packet.SetInt(skillType);
                PhotonNetwork.Instance.Send(packet);

                // Notifies the local player directly as well as sending the packet.
                PhotonNetwork.Instance.LocalPlayer.Attacker_OnSkillStopped(skillType);
            }
        }

        #region UI Hooks

        void Start()
        {
            // The 0.1 s wait lets the mount hierarchy exist before the root lookup.
            StartCoroutine(InitComponent(0.1f));
        }

        IEnumerator InitComponent(float delay)
        {
            yield return new WaitForSeconds(delay);

            FindRoot.GetRootByTag("MountRoot", transform, out root);
            mountStats = root.GetComponent<MountStats>();
            networkMountSkillManager = root.GetComponent<NetworkMountSkillManager>();
            canvasGroup = GetComponent<CanvasGroup>();

            // Only the first skill in the list is considered.
            skill = mountStats.Skill.skillList[0];
            DisableButton();

            // For any other skill type, the whole button object is removed.
            if (skill.skillType != GA.Db.SkillType.Pounce)
            {
                Destroy(this.gameObject);
            }
        }

        void Update()
        {
            RefreshEnable();
        }

        void RefreshEnable()
        {
            if (skill.deferred)
            {
                if (!enable)
                {
                    enable = true;
                    // The flag flips now, but the button shows one second later; if deferred ends
                    // within that second, the Invoke still runs.
                    Invoke("EnableButton", 1.0f);
                }
            }
            else
            {
                if (enable)
                {
                    enable = false;
                    DisableButton();
                }

            }
        }

        private void EnableButton()
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        private void DisableButton()
        {
            GetComponent<UnityEngine.UI.Image>().enabled = false;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        #endregion
    }
}
