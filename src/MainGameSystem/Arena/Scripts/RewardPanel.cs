/*
 * Shows the battle reward popup. A caller stores a RewardData through SetData, and Open then
 * applies it (chest image, chest label, gold amount) and shows the "RewardPopUp" DoozyUI element,
 * so SetData has to come before Open. The OK button calls Close, which hides the element; when the
 * hide animation finishes, OnClose does nothing in the tutorial, and anywhere else it disconnects
 * from Photon and loads "MainMenu".
 */
namespace GA {
    using UnityEngine;
    using UnityEngine.UI;
    using I2.Loc;
    using DoozyUI;
    using GA.Network;
    using UnityEngine.SceneManagement;
    public class RewardPanel : IBattleSceneUI {
        [SerializeField]
        DoozyUI.UIElement UiElement;
        public GameObject MainPanel;
        public Button rewardOKButton;
        public Image[] ChestsImage;
        public Text ChestText;
        public Text GoldText;

        /// <summary>
        /// Set only by SetData and read by ApplyData and SetChestString.
        /// </summary>
        private RewardData rewarData;


        private void Start() {
            UiElement.onInAnimationsFinish.AddListener(OnOpen);
            UiElement.onOutAnimationsFinish.AddListener(OnClose);
        }

        private void Update() {

        }

        public override void Init() {
        }
        
        public override void Open() {
            ApplyData();
            ShowRewardPopup(true);
        }

        public override void OnOpen() {
        }

        public override void Close() {
            ShowRewardPopup(false);
        }
        public override void OnClose() {
            if (SceneManager.GetActiveScene().name == "Tutorial") {
                return;
            }
            PhotonNetwork.Instance.Disconnect();
            SceneManager.LoadScene("MainMenu");
        }
        public void SetData(RewardData data) {
            rewarData = data;
        }

        void ShowRewardPopup (bool isShow) {
            if (isShow) {
                DoozyUI.UIManager.ShowUiElement("RewardPopUp");
            } else {
                DoozyUI.UIManager.HideUiElement("RewardPopUp");
            }
        }
        void ApplyData () {
            // The chest name becomes the index shared by the image array and the label key.
            int index = ConvertChestNametoInt(rewarData.chestName);
            SetChestImage(index);
            SetChestString(index);
            SetGold(rewarData.earnedGold);
        }

        void SetChestImage (int index) {
            // All chest images are hidden and then only the one at index is shown, so ChestsImage
            // needs at least index + 1 entries.
            for (int i = 0; i < ChestsImage.Length; i++) {
                ChestsImage[i].gameObject.SetActive(false);
            }
            ChestsImage[index].gameObject.SetActive(true);
        }

        void SetChestString (int index) {
            // When the chest slots are full, the slot-full message replaces the chest name
            // whatever the index.
            if (rewarData.isChestFull == false) {
                string locString = ScriptLocalization.Get(GetLocStringKey(index));
                Debug.Log("SetChestString: " + locString);
                ChestText.text = locString;
            } 
            else {
                string locString = ScriptLocalization.Get("rewards/chest_slot_full");

                Debug.Log("SetChestString: " + locString);
                ChestText.text = locString;
            }
        }

        void SetGold (int gold) {
            GoldText.text = gold.ToString();
        }

        public void onClickedRewardOKButton () {
            Close();
        }

        int ConvertChestNametoInt(string chestname) {
            int ret = 0;
            // "ChestSilver" maps to 1 and "ChestGold" to 2; any other name, null included, leaves
            // 0.
            switch (chestname) {
                case "ChestSilver":
                    ret = 1;
                    break;
                case "ChestGold":
                    ret = 2;
                    break;
            }
            return ret;
        }

        string GetLocStringKey (int index) {
            // Index 0 and any other value fall through to the literal "Wrong Data", which
            // SetChestString then passes to the localization lookup as a key.
            switch (index) {
                case 1:
                    return "rewards/chest_name_silver";
                case 2:
                    return "rewards/chest_name_gold";
            }
            return "Wrong Data";
        }
    }
}
