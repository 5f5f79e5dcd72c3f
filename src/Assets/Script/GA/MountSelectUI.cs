/*
 * Runs the mount selection panel used before spawning in battle. On Start, it loads the player's
 * mounts from PlayerCloud and puts one into each slot in dictionary order. A slot click calls
 * ChangeMountSelected, which records the id, moves the selection marker onto the slot and enables
 * the spawn button. SpawnButtonPressed either passes the chosen id to the onPressSpawnButton
 * callback, or hides the panel. The tutorial scene also gets a PlayMaker event. Open and Close
 * show or hide the DoozyUI element named "MountSelection".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GA
{

    using GA.Db;
    using UnityEngine.UI;
    using GA.Network;
    using UnityEngine.SceneManagement;
    using DoozyUI;

    public class MountSelectUI : IBattleSceneUI
    {
        public static MountSelectUI Instance;

        public Image chosenMountImage;
        public MountSelectSlot[] slots;
        public GameObject mountItem;
        public GameObject spawnButton;
        public GameObject SelectedIndicator;
        public OnPressedButton onPressSpawnButton;
        public Dictionary<string, object> mountList;
        public Text TipText;

        /// <summary>
        /// -1 means nothing is selected; InitUI and a successful spawn reset it.
        /// </summary>
        int selectedMount = -1;

        [SerializeField]
        UIElement UiElement;

        void Awake()
        {
            Instance = this;
        }


        // Use this for initialization
        void Start()
        {
            // The open and close callbacks are hooked here, but both handlers are empty.
            UiElement.onInAnimationsFinish.AddListener(OnOpen);
            UiElement.onOutAnimationsFinish.AddListener(OnClose);

            if (selectedMount == -1)
            {
                if (SceneManager.GetActiveScene().name != "Tutorial")
                {
                    // Outside the tutorial, spawning is locked until a mount is picked.
                    spawnButton.gameObject.GetComponent<Button>().interactable = false;
                }
            }

            UpdateMountData();
            SetMount();
        }

        public override void Init()
        {

        }

        public override void Open()
        {
            InitUI();
            ShowMountSelect(true);
            // Refills the slots from the mountList loaded in Start; the list is not reloaded from
            // PlayerCloud on reopen.
            SetMount();
        }

        public override void OnOpen()
        { }

        public override void Close()
        {
            ShowMountSelect(false);
        }

        public override void OnClose()
        { }


        void UpdateMountData()
        {
            if (mountList != null)
            {
                mountList.Clear();
            }

            mountList = PlayerCloud.GetMountsDictionary();
        }

        void InitUI()
        {
            selectedMount = -1;
            EnableSpawnButton(false);
            ShowTipText(selectedMount);
        }

        void EnableSpawnButton(bool isEnable)
        {
            if (spawnButton != null)
            {
                spawnButton.gameObject.GetComponent<Button>().interactable = isEnable;
            }
        }

        void SetMount()
        {
            FlushMountSlots();
            SetMountDataToSlot();

            SelectedIndicator.SetActive(false);
        }

        void SetMountDataToSlot()
        {
            int slotIdx = 0;

            foreach (var iter in mountList)
            {
                int id = GetIndexFromMountString(iter.Key);
                // Each dictionary key must be a MountType name; Enum.Parse throws on any other
                // key.
                MountItem mountItem = PlayerCloud.GetMountItem((MountType)Enum.Parse(typeof(MountType), iter.Key));


                MountSlotData data = new MountSlotData();
                data.Id = id;
                // Stored levels start at 0, so the slot shows the stored level plus one.
                data.Level = mountItem.level + 1;

                // Slots are filled in dictionary enumeration order; any slot left over stays
                // flushed and hidden.
                slots[slotIdx++].GetComponent<MountSelectSlot>().SetMountData(data);
            }


        }

        void FlushMountSlots()
        {
            for (int i = 0; i < slots.Length; ++i)
            {
                slots[i].GetComponent<MountSelectSlot>().Flush();
            }
        }


        int GetIndexFromMountString(string mountType)
        {
            // The enum's integer value becomes the mount id used by the slots, the icon lookup and
            // the spawn callback.
            return (int)Enum.Parse(typeof(MountType), mountType);
        }


        void Update()
        {
        }

        void ShowMountSelect(bool show)
        {
            if (show)
            {
                UIManager.ShowUiElement("MountSelection");
            }
            else
            {
                UIManager.HideUiElement("MountSelection");
            }
        }

        public void ChangeMountSelected(int mountId, Vector3 pos)
        {
            // A cleared slot passes -1, which resets the tip and spawn button before the rest of
            // the method runs.
            if (mountId == -1)
            {
                InitUI();
            }
            spawnButton.gameObject.SetActive(true);
            selectedMount = mountId;

            SelectedIndicator.SetActive(true);
            // Slot positions are anchored coordinates, so the marker lines up with the clicked
            // slot.
            SelectedIndicator.GetComponent<RectTransform>().anchoredPosition3D = pos;


            EnableSpawnButton(true);
            ShowTipText(mountId);
        }


        public void ShowTipText(int mountId)
        {
            string tipString = string.Empty;

            if (mountId == -1) // not selected
            {
                tipString = GameTipsManager.Instance.GetGameTip();
            }
            else //  selected
            {
                // A chosen mount shows a tip for that mount; with no selection, a general game tip
                // is shown.
                tipString = GameTipsManager.Instance.GetMountTipRotate(mountId);
            }


            TipText.text = tipString;
        }

        public void SpawnButtonPressed()
        {
            if (onPressSpawnButton != null)
            {
                if (selectedMount == -1)
                {
                    Debug.Log("Select mount first!!");
                }
                else
                {
                    // The registered handler receives the mount id, then the selection resets; the
                    // panel stays open in this branch.
                    onPressSpawnButton(selectedMount);
                    InitUI();
                }
                return;
            }
            else
            {
                if (SceneManager.GetActiveScene().name == "Tutorial")
                {
                    TutorialManager tm = TutorialManager.FindInScene();
                    if (tm != null)
                    {
                        // Tells the tutorial's PlayMaker state machines that a mount was chosen.
                        PlayMakerFSM.BroadcastEvent("MountChosen");
                    }
                }
            }

            chosenMountImage.gameObject.SetActive(false);
            spawnButton.gameObject.SetActive(false);
            selectedMount = -1;

            ShowMountSelect(false);

         }
    }

}
