/*
 * Shows one mount in the mount selection menu: its icon, level, a cooldown overlay and a select
 * button. MountSelectUI fills each slot through SetMountData and clears it through Flush. A click
 * passes the slot's mountId and anchored position back to MountSelectUI. If the slot's mount is
 * the one the local player is currently riding, a ten-second cooldown starts. Update shrinks the
 * overlay as the cooldown runs down and unlocks the button when it ends. Tutorial slots respond
 * only to mount ids 1 and 2 and also show a tutorial tip.
 */
using UnityEngine;
using UnityEngine.UI;

using GA;
using GA.Network;
using DarkTonic.MasterAudio;

public struct MountSlotData
{
    public int Level;
    public int Id;

    /// <summary>
    /// Resets the slot to the empty marker, id -1 and level 0.
    /// </summary>
    public void Flush()
    {
        Level = 0;
        Id = -1;
    }
}

namespace GA
{
    public class MountSelectSlot : MonoBehaviour
    {
        /// <summary>
        /// Holds the last data passed in; only Flush uses it directly.
        /// </summary>
        MountSlotData slotData;

        public Text mountLevelText;
        public Image mountImage;
        public Image mountCooldownImage;
        public Button mountButton;

        /// <summary>
        /// Null until a cooldown has been started, which Update treats the same as finished.
        /// </summary>
        public TimeCountKeeper cooldownTime;

        bool isCoolingDown;

        public int mountId = -1;

        public bool isTutorialSlot = false;

        MountIconImages mountIconContainer;

        void Awake()
        {
            // Searches the scene once; GetMountIcon depends on this being found.
            mountIconContainer = FindObjectOfType(typeof(MountIconImages)) as MountIconImages;
            if (mountIconContainer == null)
                print("Can't Find MountIconImages");
        }

        // Use this for initialization
        void Start()
        {
            mountButton.onClick.AddListener(Clicked);
        }

        public void SetMountData(MountSlotData data)
        {
            // Compares against the mount the local player is currently riding, so that one cannot
            // be picked again right away.
            int currentMountId = PhotonNetwork.Instance.LocalPlayer.currMountIndex;
            slotData = data;

            mountId = data.Id;
            mountLevelText.text = data.Level.ToString();

            if (mountImage != null)
            {
                mountImage.GetComponent<Image>().sprite = GetMountIcon(data.Id);
            }

            if (mountId == currentMountId)
            {
                Debug.Log("SetMountData");
                // GetCoolDownTime returns 10 seconds; multiplying by 1000 turns it into the 10000
                // ms the keeper expects.
                cooldownTime = new TimeCountKeeper(GetCoolDownTime() * 1000);
                SetCoolingDown(true);
            }

            // Enable also re-applies any cooldown still running from an earlier fill.
            Enable();
        }

        public Sprite GetMountIcon(int id)
        {
            return mountIconContainer.GetMountIconImage(id);
        }

        void Update()
        {
            // With 4000 ms left of the 10000 ms maximum, the fill is 0.4, so the overlay shrinks
            // toward zero.
            if (cooldownTime != null && !cooldownTime.ShouldExecute)
            {
                float leftTime = cooldownTime.GetLeftTimeAsMillSec();
                float maxCoolDownTime = GetCoolDownTime() * 1000;

                float ratio = leftTime / maxCoolDownTime;

                mountCooldownImage.fillAmount = ratio;
            }
            else
            {
                // Runs every frame once no cooldown is active, keeping the overlay hidden and the
                // button clickable.
                SetCoolingDown(false);
            }
        }

        public void Init()
        {
            mountId = -1;
        }
        public void Enable() 
        {
            mountImage.gameObject.SetActive(true);
            mountLevelText.gameObject.SetActive(true);
            mountButton.gameObject.SetActive(true);

            if (cooldownTime != null && cooldownTime.GetLeftTimeAsSec() > 0)
            {
                SetCoolingDown(true);
            }
        }
        public void Flush()
        {
            slotData.Flush();
            mountId = -1;
            Disable();

        }
        public void Disable()
        {
            mountImage.gameObject.SetActive(false);
            mountLevelText.gameObject.SetActive(false);
            mountButton.gameObject.SetActive(false);
            // Disabling also clears the id, so a click that arrives later passes -1.
            mountId = -1;

        }

        public void Clicked()
        {
            MasterAudio.PlaySoundAndForget("SFX_Button_Generic");
            if (!isTutorialSlot)
            {
                MountSelectUI mui = BattleSceneUIManager.Instance.GetUI(eUI.kMountMenu) as MountSelectUI;

                if (mui != null)
                {
                    mui.ChangeMountSelected(mountId, gameObject.GetComponent<RectTransform>().anchoredPosition3D);
                }
            }
            else
            {
                // In the tutorial, only ids 2 and 1 respond, each followed by its own tip; other
                // ids do nothing.
                if (mountId == 2)
                {
                    print("Selected bEar Tutorial");
                    MountSelectUI mui = BattleSceneUIManager.Instance.GetUI(eUI.kMountMenu) as MountSelectUI;

                    if (mui != null)
                    {
                        mui.ChangeMountSelected(mountId, gameObject.GetComponent<RectTransform>().anchoredPosition3D);
                    }

                    TutorialManager.Instance.DisplayBearTip();

                }
                else if (mountId == 1)
                {
                    MountSelectUI mui = BattleSceneUIManager.Instance.GetUI(eUI.kMountMenu) as MountSelectUI;

                    if (mui != null)
                    {
                        mui.ChangeMountSelected(mountId, gameObject.GetComponent<RectTransform>().anchoredPosition3D);
                    }

                    TutorialManager.Instance.DisplayBoarTip();
                }
            }
        }

        public void UnSelected()
        {

        }

        public void SetCoolingDown(bool coolingDown)
        {
            if (mountCooldownImage != null)
            {
                mountCooldownImage.gameObject.SetActive(coolingDown);
            }
            isCoolingDown = coolingDown;

            if (mountButton != null)
            {
                // The button stays non-interactable for the whole cooldown.
                mountButton.interactable = !coolingDown;
            }
        }

        public void SetCooldownTime(int cd = 6)
        {
            // Takes seconds and stores milliseconds, for example 6 becomes 6000.
            cooldownTime = new TimeCountKeeper(cd * 1000);
        }

        int GetCoolDownTime()
        {
            return 10;
        }
    }
}
