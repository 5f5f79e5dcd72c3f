/*
 * End-of-battle popup announcing a division change in the "free_for_all" prestige track. Open
 * picks a path by scene name: outside "Tutorial", setup derives the previous and current ranks and
 * arenas from prestige wallet and cloud data, while inside it setup_Tutorial uses fixed values.
 * Both fill the division and arena icons, fill the drop icons through SetupDrops, then play a
 * sound, set the texts and restart one of three animator states for promotion, promotion with a
 * new arena, or demotion. Start wires OnOpen and OnClose to the DoozyUI element's
 * animation-finished events, and OnClose outside the tutorial disconnects from Photon and loads
 * "MainMenu".
 */
using GA;
using GA.Modules.Prestige;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine.SceneManagement;
using GA.Network;
using System.Linq;

public class NewDivisionPopup : IBattleSceneUI {
    public Image divImageNew;
    public Image divGlowNew;
    public Image divImagePrev;
    public Image divGlowPrev;
    public Image arenaImage;
    public Image arenaGlow;

    public Text DivisionText;
    public Text ArenaText;
    public DropDisplayContainer[] dropDisplayContainers;
    public DoozyUI.UIElement UiElement;
    private string[] drops;
    public Animator animator;
    public string animDivisionUp = "divisionUp";
    public string animDivisionUpArena = "divisionUpArena";
    public string animDivisionDown = "divisionDown";

    private void Start() {
        UiElement.onInAnimationsFinish.AddListener(OnOpen);
        UiElement.onOutAnimationsFinish.AddListener(OnClose);
    }

    public void setup() {
        DoozyUI.UIManager.ShowUiElement("NewDivision");

        int highestPrestige = PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        // The previous prestige is the current value minus the last change: prestige 1200 with
        // difference 50 gives 1150.
        int prevPrestige = highestPrestige - PrestigeWalletModule.GetPrestigeItem("free_for_all").difference;

        // highestRank holds the rank for prevPrestige, that is the division before this change.
        int highestRank = MetaCloud.GetPrestigeRank("free_for_all", prevPrestige);
        int currentRank = PlayerCloud.GetPrestigeCurrentRank("free_for_all");
        int currentArena = ArenaByDivision.GetData(currentRank);
        int prevArena = ArenaByDivision.GetData(highestRank);

        // Only a strictly higher rank counts as a promotion; an unchanged rank takes the demotion
        // branch.
        bool isPromotion = currentRank > highestRank;

        int myHighestRank = PrestigeWalletModule.GetPrestigeItem("free_for_all").highestValue;
        // An arena promotion needs a different arena and one at least as high as the arena of the
        // rank for the best prestige ever reached: current arena 3, previous arena 2 and best
        // arena 3 gives true, but best arena 4 gives false.
        bool isArenaPromotion = (currentArena != prevArena && currentArena >= ArenaByDivision.GetData(MetaCloud.GetPrestigeRank("free_for_all", myHighestRank)));

        // Icons are looked up by "division_" or "arena_" plus the number, and each glow image
        // reuses the same sprite.
        divImageNew.sprite = IconResourceContainer.Get.GetItem("division_" + currentRank).image;
        divGlowNew.sprite = divImageNew.sprite;

        divImagePrev.sprite = IconResourceContainer.Get.GetItem("division_" + highestRank).image;
        divGlowPrev.sprite = divImagePrev.sprite;

        arenaImage.sprite = IconResourceContainer.Get.GetItem("arena_" + currentArena).image;
        arenaGlow.sprite = arenaImage.sprite;

        SetupDrops();

        if (isPromotion) {
            //Play Sound
            Debug.LogWarning("[Cheer]");
            MasterAudio.PlaySound("SFX_Division_Increase");

            DivisionText.text = ScriptLocalization.Get("rewards/division_up").ToUpper();
            // ArenaText is only written in this branch; otherwise it keeps whatever text it
            // already had.
            if (isArenaPromotion) {
                ArenaText.text = ScriptLocalization.Get("rewards/arena_unlocked").ToUpper();
                // Layer -1 and normalized time 0 restart the named state from its beginning, even
                // if it is already playing.
                animator.Play(animDivisionUpArena, -1, 0f);
            } else {
                animator.Play(animDivisionUp, -1, 0f);
            }
        } else {
            //Play Sound
            Debug.LogWarning("[Sad]");
            MasterAudio.PlaySound("SFX_Division_Decrease");

            DivisionText.text = ScriptLocalization.Get("rewards/division_down").ToUpper();
            animator.Play(animDivisionDown, -1, 0f);
        }
    }
    private void SetupDrops(bool isTutorial = false) {
        // Drops shown are those of the current rank, or of rank 1 in the tutorial.
        int highestRank = PlayerCloud.GetPrestigeCurrentRank("free_for_all");
        if (isTutorial) {
            highestRank = 1;
        }
        
        List<string> beasts = MetaCloud.GetPrestigeRankBeastDrops(highestRank);
        List<string> potions = MetaCloud.GetPrestigeRankPotionDrops(highestRank);

        // Beasts come first, then potions: two beasts and one potion give [b0, b1, p0], and index
        // 2 reads potions[0].
        drops = new string[beasts.Count + potions.Count];
        for (int i = 0; i < drops.Length; i++) {
            if (i < beasts.Count) {
                drops[i] = beasts[i];
            } else {
                drops[i] = potions[i - beasts.Count];
            }
        }

        // Containers beyond the number of drops are hidden, and drops beyond the number of
        // containers are not shown.
        for (int i = 0; i < dropDisplayContainers.Length; i++) {
            if (i < drops.Length) {
                bool isbeast = (i < beasts.Count);
                dropDisplayContainers[i].gameObject.SetActive(true);
                Sprite sprite = IconResourceContainer.Get.GetItem(drops[i]).image;

                dropDisplayContainers[i].Init(sprite, isbeast);
            } else {
                dropDisplayContainers[i].gameObject.SetActive(false);
            }
        }
    }
    public void setup_Tutorial() {
        DoozyUI.UIManager.ShowUiElement("NewDivision");
        print("NEW DIVISION OPENED IN TUTORIAL!!!!!!2");
        int currentRank = 1;
        int highestRank = 2;
        int currentArena = 2;
        int prevArena = 1;
        // With both flags fixed to true, the tutorial always takes the promotion-with-arena branch
        // below.
        bool isPromotion = true;    // Default

        bool isArenaPromotion = true;  // Default

        // Division icons use literal keys here, while the arena icon uses currentArena 2.
        divImageNew.sprite = IconResourceContainer.Get.GetItem("division_1").image;
        divGlowNew.sprite = divImageNew.sprite;

        divImagePrev.sprite = IconResourceContainer.Get.GetItem("division_0").image;
        divGlowPrev.sprite = divImagePrev.sprite;

        arenaImage.sprite = IconResourceContainer.Get.GetItem("arena_" + currentArena).image;
        arenaGlow.sprite = arenaImage.sprite;

        SetupDrops(true);

        if (isPromotion) {
            //Play Sound
            Debug.LogWarning("[Cheer]");
            MasterAudio.PlaySound("SFX_Division_Increase");

            // Unlike setup, this division text is not upper-cased.
            DivisionText.text = ScriptLocalization.Get("rewards/division_up");
            if (isArenaPromotion) {
                ArenaText.text = ScriptLocalization.Get("rewards/arena_unlocked").ToUpper();
                animator.Play(animDivisionUpArena, -1, 0f);
            } else {
                animator.Play(animDivisionUp, -1, 0f);
            }
        } else {
            //Play Sound
            Debug.LogWarning("[Sad]");
            MasterAudio.PlaySound("SFX_Division_Decrease");

            DivisionText.text = ScriptLocalization.Get("rewards/division_down").ToUpper();
            animator.Play(animDivisionDown, -1, 0f);
        }
    }
 
    public override void Init() {
    }

    public override void Open() {
        // The scene name decides between live data and fixed tutorial values.
        if (SceneManager.GetActiveScene().name != "Tutorial") {
            GAPlayer player = GA.Network.PhotonNetwork.Instance.LocalPlayer;
            setup();
        } else {
            print("Open Division Screen Up in Tutorial");
            setup_Tutorial();
        }
    }

    public override void OnOpen() {
    }

    public override void Close() {
        DoozyUI.UIManager.HideUiElement("NewDivision");
    }

    public override void OnClose() {
        // In the tutorial the element is hidden again and the Photon session and scene are left
        // untouched.
        if (SceneManager.GetActiveScene().name == "Tutorial") {
            DoozyUI.UIManager.HideUiElement("NewDivision");
            return;
        }
        GA.Network.PhotonNetwork.Instance.Disconnect();
        SceneManager.LoadScene("MainMenu");
    }
}
