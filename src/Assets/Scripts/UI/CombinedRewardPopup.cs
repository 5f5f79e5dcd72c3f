/*
 * Shows the end-of-match reward popup. It includes a prestige bar that animates from the pre-match
 * prestige to the post-match prestige, the gold and chest earned, the current and next division
 * logos, and the next arena. Open or Setup_Tutorial fills the fields that Update reads, sizing the
 * active slider's value range so the division bounds land under two anchor positions, and then
 * sets runUpdate. Update eases the fan count and the slider toward their end values after a delay,
 * and fires the next-division glows once the bar reaches the next anchor. OnContinueButton
 * compares the division for the pre-match prestige with the current rank to choose the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using GA.Network;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using GA.Rest;
using GA.Modules.Prestige;
using DarkTonic.MasterAudio;
using GA;

using UnityEngine.SceneManagement;

public class CombinedRewardPopup : IBattleSceneUI {

    public Image lastArena;
    public Image nextArena;
    
    public Image nextArenaDistantImage;
    public GameObject nextArenaDistantContainer;

    public Image chest;
    public GameObject rewardChest;
    public Text gold;
    public Text fans;
    public Text fanChangeAdd;
    public Text fanChangeSubtract;
    public GameObject fanChangeAddContainer;
    public GameObject fanChangeSubtractContainer;
    /// <summary>
    /// Only one of the three sliders is visible at a time: the first division, the last division,
    /// or any division in between, as chosen in setup.
    /// </summary>
    public Slider firstSlider;

    public Slider lastSlider;
    public Slider mainSlider;
    public float sliderAnimationDuration = 2;
    public float sliderAnimationDelay = 1;

    public DoozyUI.UIElement UiElement;
    public Image lastDivLogo;
    public Image nextDivLogo;
    public RectTransform anchorPrevious;
    public RectTransform anchorNext;
    public DoozyUI.UIElement[] animatedUiComponents;

    public Image nextArenaGlow;
    public Image nextPointGlow;
    public Image nextDivGlow;
    public DoozyUI.UIElement nextArenaGlowAnimatedElement;
    public DoozyUI.UIElement nextPointGlowAnimatedElement;
    public DoozyUI.UIElement nextDivGlowAnimatedElement;

    public ParticleSystem divisionUpParticles;

    public DoozyUI.UIElement fullChestOverlay;

    /// <summary>
    /// startVal and endVal are normalized slider positions, while bottomVal and topVal are the
    /// prestige amounts at slider values 0 and 1, widened past the division bounds so the bounds
    /// sit under the anchors.
    /// </summary>
    float startVal;
    float endVal;
    Slider activeSlider;
    float bottomVal;
    float topVal;
    float botDiv;
    float topDiv;
    float divInterval;
    float startPrestige;
    float endPrestige;
    /// <summary>
    /// Kept separately because Update overwrites startPrestige with the eased value every frame,
    /// while OnContinueButton still needs the prestige from before the match.
    /// </summary>
    float initialPrestige;
    float prestigeDelta;

    /// <summary>
    /// Slider value at which the bar reaches the next-division anchor; crossing it triggers the
    /// glow effects.
    /// </summary>
    float endPointNormalized;

    float animationTimer = 0;
    int arenaDistance = 0;
    bool glowAnimationsStarted = false;
    /// <summary>
    /// Gates Update; it is set by setup, Setup_Tutorial and Open, and cleared once the animation
    /// time has run out.
    /// </summary>
    bool runUpdate = false;

    void Start()
    {
        UiElement.onInAnimationsFinish.AddListener(OnOpen);
        UiElement.onOutAnimationsFinish.AddListener(OnClose);

    }

    void setup(bool reward)
    {

        int currentDiv = PlayerCloud.GetPrestigeCurrentRank("free_for_all");

        prestigeDelta = PrestigeWalletModule.GetPrestigeItem("free_for_all").difference;
        endPrestige = PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        // The wallet gives the post-match total and the change, so the pre-match amount is
        // derived: prestige 340 with a difference of -20 gives a start of 360.
        startPrestige = endPrestige - prestigeDelta;

        initialPrestige = startPrestige;

        // Steps back one division when the pre-match prestige is below the current division's
        // lower bound, or when the rank is at or past the maximum, so the bar is drawn in the
        // range holding the start value.
        if (startPrestige < MetaCloud.GetPrestigeLastAmount(currentDiv) || currentDiv >= MetaCloud.GetMaxDivision())
            currentDiv -= 1;



        botDiv = MetaCloud.GetPrestigeLastAmount(currentDiv);
        topDiv = MetaCloud.GetPrestigeNextAmount(currentDiv);
        divInterval = topDiv - botDiv;

        float handleLeftOffset = Mathf.Abs(anchorPrevious.anchoredPosition.x);
        float handleRightOffset = Mathf.Abs(anchorNext.anchoredPosition.x);

        float _allocatdWidth = mainSlider.GetComponent<RectTransform>().rect.width;
        float _extraWidth = _allocatdWidth - handleLeftOffset - handleRightOffset;
        // Normalized position of the right anchor: a width of 500 with the right anchor 50 from
        // the edge gives 0.9.
        endPointNormalized = 1 - (handleRightOffset / _allocatdWidth);

        firstSlider.gameObject.SetActive(false);
        mainSlider.gameObject.SetActive(false);
        lastSlider.gameObject.SetActive(false);

        Debug.Log("Player division:" + currentDiv);
        if (currentDiv < 1)
        {
            activeSlider = firstSlider;
            // The first division has no previous anchor, so only the top end is widened and botDiv
            // sits at slider value 0.
            topVal = topDiv + ((handleRightOffset / _extraWidth) * divInterval);
            bottomVal = botDiv;

        }
        else if (currentDiv >= MetaCloud.GetMaxDivision() - 1)

        {
            Debug.Log("Showed last slider");
            activeSlider = lastSlider;
            topVal = topDiv;
            // Only the bottom end is widened here, so topDiv sits at slider value 1.
            bottomVal = botDiv - ((handleLeftOffset / _extraWidth) * divInterval);
        }
        else
        {
            activeSlider = mainSlider;
            // Pixel offsets become prestige at the inner width's scale. With width 500, both
            // offsets 50 and bounds 200 to 300, the inner width is 400, topVal is 312.5 and
            // bottomVal is 187.5, so prestige 300 maps to 112.5/125 = 0.9, matching
            // endPointNormalized.
            topVal = topDiv + ((handleRightOffset / _extraWidth) * divInterval);
            bottomVal = botDiv - ((handleLeftOffset / _extraWidth) * divInterval);
        }

        activeSlider.gameObject.SetActive(true);

        rewardChest.SetActive(reward);

        

        startVal = calculateSliderPoint(startPrestige);
        endVal = calculateSliderPoint(endPrestige);
        activeSlider.value = startVal;

        // Logos are looked up as "division_" plus the division number; when the next division has
        // no icon, the current logo is reused.
        if (IconResourceContainer.Get.GetItem("division_" + (currentDiv)) != null)
            lastDivLogo.sprite = IconResourceContainer.Get.GetItem("division_" + (currentDiv)).image;
        if (IconResourceContainer.Get.GetItem("division_" + (currentDiv+1)) != null)
            nextDivLogo.sprite = IconResourceContainer.Get.GetItem("division_" + (currentDiv + 1)).image;
        else
            nextDivLogo.sprite = lastDivLogo.sprite;


        nextDivGlow.sprite = nextDivLogo.sprite;

        fans.text = string.Format("{0:f0}", startPrestige);
        fanChangeAdd.text = string.Format("{0:f0}", Mathf.Abs(prestigeDelta));
        fanChangeSubtract.text = string.Format("{0:f0}", Mathf.Abs(prestigeDelta));

        // Both labels hold the absolute change, so the sign comes from which container is visible;
        // a change of zero shows the add container.
        fanChangeAddContainer.SetActive(prestigeDelta >= 0);
        fanChangeSubtractContainer.SetActive(prestigeDelta < 0);

        int lastArenaPrefabIndex = ArenaByDivision.GetData(currentDiv);
        lastArena.sprite = IconResourceContainer.Get.GetItem("arena_" + lastArenaPrefabIndex).image;

        

        int nextArenaPrefabIndex = -1;
        arenaDistance = 0;
        // Walks forward from the current division to the first one whose arena differs, and
        // arenaDistance counts the steps: arenas 3, 3, 4 starting at the current division give a
        // distance of 2 and the distant container.
        List<int> prestigeArenaTable = MetaCloud.gs_mdo.GetIntList("prestige_arena_table");
        for (int i = currentDiv; i < prestigeArenaTable.Count; i++)
        {
            int checkArenaIndex = ArenaByDivision.GetData(i);
            if (checkArenaIndex != lastArenaPrefabIndex)
            {
                nextArenaPrefabIndex = checkArenaIndex;
                arenaDistance = i - currentDiv;
                break;
            }
        }

        if (nextArenaPrefabIndex != -1)
        {
            // Only an arena one division away is shown full-size with a glow sprite; farther ones
            // use the distant container.
            if (arenaDistance <= 1)
            {
                nextArena.gameObject.SetActive(true);
                nextArenaDistantContainer.SetActive(false);

                nextArena.sprite = IconResourceContainer.Get.GetItem("arena_" + nextArenaPrefabIndex).image;
                nextArenaGlow.sprite = nextArena.sprite;
            }
            else
            {
                nextArena.gameObject.SetActive(false);
                nextArenaDistantContainer.SetActive(true);
                nextArenaDistantImage.sprite = IconResourceContainer.Get.GetItem("arena_" + nextArenaPrefabIndex).image;
            }
            

        }
        else
        {
            nextArena.gameObject.SetActive(false);
            nextArenaDistantContainer.SetActive(false);
        }

        // The glows start hidden and are switched on from Update through
        // ActivateNextDivisionEffects.
        nextArenaGlowAnimatedElement.gameObject.SetActive(false);
        nextDivGlowAnimatedElement.gameObject.SetActive(false);
        nextPointGlowAnimatedElement.gameObject.SetActive(false);

        runUpdate = true;


    }

    public void Setup_Tutorial(bool reward, int delta, int initPrestige)
    {
        int currentDiv = 0;
        print("combined reward - inside setuptutorial");

        // The tutorial uses a fixed division 0 spanning 0 to 100 prestige and always the first
        // slider, without reading wallet or cloud data.
        botDiv = 0;
        topDiv = 100;
        divInterval = topDiv - botDiv;

        float handleLeftOffset = Mathf.Abs(anchorPrevious.anchoredPosition.x);
        float handleRightOffset = Mathf.Abs(anchorNext.anchoredPosition.x);

        // The left offset is subtracted first here. For width 500 with both offsets 50, the
        // allocated width is 450 and the inner width 400, so endPointNormalized is about 0.889,
        // and topVal 112.5 places prestige 100 at the same 0.889.
        float _allocatdWidth = mainSlider.GetComponent<RectTransform>().rect.width - handleLeftOffset;
        float _extraWidth = _allocatdWidth - handleRightOffset;
        endPointNormalized = 1 - (handleRightOffset / _allocatdWidth);

        activeSlider = firstSlider;
        topVal = topDiv + ((handleRightOffset / _extraWidth) * divInterval);
        bottomVal = botDiv;

        activeSlider.gameObject.SetActive(true);

        rewardChest.SetActive(reward);

        prestigeDelta = delta;
        startPrestige = initPrestige;
        endPrestige = startPrestige + prestigeDelta;

        startVal = calculateSliderPoint(startPrestige);
        endVal = calculateSliderPoint(endPrestige);
        activeSlider.value = startVal;

        lastDivLogo.sprite = IconResourceContainer.Get.GetItem("division_0").image;
        nextDivLogo.sprite = IconResourceContainer.Get.GetItem("division_1").image;


        nextDivGlow.sprite = nextDivLogo.sprite;

        // Reuses whatever sprite nextArena already holds, because this path looks up no arena.
        nextArenaGlow.sprite = nextArena.sprite;

        nextArenaGlowAnimatedElement.gameObject.SetActive(false);
        nextDivGlowAnimatedElement.gameObject.SetActive(false);
        nextPointGlowAnimatedElement.gameObject.SetActive(false);

        fans.text = string.Format("{0:f0}", startPrestige);
        fanChangeAdd.text = string.Format("{0:f0}", Mathf.Abs(prestigeDelta));
        fanChangeSubtract.text = string.Format("{0:f0}", Mathf.Abs(prestigeDelta));

        fanChangeAddContainer.SetActive(prestigeDelta >= 0);
        fanChangeSubtractContainer.SetActive(prestigeDelta < 0);

        // Resets the timer so the delay and duration run again for this popup.
        animationTimer = 0;
        runUpdate = true;

        ShowRewardPopup(true);

        print("combined reward - DONE setuptutorial");
    }
    
    public void Tutorial_DisplayDivisionUp()
    {
        StartCoroutine(this._Tutorial_DisplayDivisionUp());
    }
    IEnumerator _Tutorial_DisplayDivisionUp()
    {
        yield return new WaitForSeconds(2.0f);
        print("BEGIN ANIMATION FOR DIVISION UP!!!!!!!!!!!!!!");
        UIManager.ShowUiElement("NewDivision");
    }

    public void SetData(RewardData data)
    {
        // Chest names other than these two leave the current chest sprite unchanged.
        if (data.chestName == "ChestSilver")
        {
            chest.sprite = IconResourceContainer.Get.GetItem("chest_silver").image;
        }
        if (data.chestName == "ChestGold")
        {
            chest.sprite = IconResourceContainer.Get.GetItem("chest_gold").image;
        }

        gold.text = "" + data.earnedGold;

        if (data.isChestFull)
            fullChestOverlay.Show(true);
        else
            fullChestOverlay.Hide(true);


    }



    float calculateSliderPoint(float p)
    {
        // Maps prestige linearly onto the active slider's range: bottomVal gives 0 and topVal
        // gives 1.
        return (p - bottomVal) / (topVal - bottomVal);
    }

    void Update()
    {
        if (runUpdate)
        {
            animationTimer += Time.deltaTime;

            // Nothing moves during the first sliderAnimationDelay seconds.
            if (animationTimer <= sliderAnimationDelay)
                return;

            // On the last frame the timer is clamped so interp is exactly 1, landing the count and
            // the bar on their end values before runUpdate stops updating; StopAllCoroutines also
            // ends any running coroutine of this component.
            if (animationTimer >= sliderAnimationDuration + sliderAnimationDelay)
            {
                Debug.LogWarning("Exit update");
                StopAllCoroutines();
                animationTimer = sliderAnimationDuration + sliderAnimationDelay;
                runUpdate = false;

            }



            float interp = (animationTimer - sliderAnimationDelay) / sliderAnimationDuration;

            // Lerping from the current value with a growing t makes the motion ease out: with a
            // delay of 1 and a duration of 2, at time 2 t is 0.5 and the value closes half the
            // remaining gap.
            startPrestige = Mathf.Lerp(startPrestige, endPrestige, interp);
            fans.text = string.Format("{0:f0}", startPrestige);

            activeSlider.value = Mathf.Lerp(activeSlider.value, endVal, interp);

            // The tick is retriggered every frame while the timer is below the duration minus the
            // tick clip's length.
            if (animationTimer > sliderAnimationDelay && animationTimer < sliderAnimationDuration - MasterAudio.GetVariationLength("SFX_ProgressionBarTick", "SFX_ProgressionBarTick1"))
            {
                MasterAudio.PlaySound("SFX_ProgressionBarTick");
            }
            
            // The flag makes the effects fire only once, on the first frame the bar reaches the
            // next-division anchor; if endVal stays below it, they never fire.
            if (activeSlider.value >= endPointNormalized && !glowAnimationsStarted)
            {
                ActivateNextDivisionEffects();
                glowAnimationsStarted = true;
            }
                
            
        }
    }

    bool lockTickSound = false;
    /// <summary>
    /// The lock prevents overlapping ticks: a second call made while a tick is playing exits at
    /// once.
    /// </summary>
    IEnumerator _BarTickingSound()
    {
        if (lockTickSound)
            yield break;
        lockTickSound = true;
        yield return MasterAudio.PlaySoundAndWaitUntilFinished("SFX_ProgressionBarTick");
        lockTickSound = false;
        yield break;
    }

    void ActivateNextDivisionEffects()
    {
        // The arena glow only applies at distance 1, matching the full-size next-arena image that
        // setup shows.
        if(arenaDistance == 1)
        {
            nextArenaGlowAnimatedElement.gameObject.SetActive(true);
            nextArenaGlowAnimatedElement.Show(false);
        }

        
        nextDivGlowAnimatedElement.gameObject.SetActive(true);
        nextDivGlowAnimatedElement.Show(false);

        nextPointGlowAnimatedElement.gameObject.SetActive(true);
        nextPointGlowAnimatedElement.Show(false);


        divisionUpParticles.Play();

    }
    
    public override void Init()
    {
    }

    public override void Open()
    {
        GAPlayer player = PhotonNetwork.Instance.LocalPlayer;
        setup(player.HasReward);


        ShowRewardPopup(true);
        
        runUpdate = true;

        MasterAudio.PlaySound("SFX_RewardsDrums");
    }

    private void ShowRewardPopup(bool isShow)
    {
        if (isShow)
        {
            UIManager.ShowUiElement("RewardPopUp");

            // Hiding each element instantly before showing it makes its show animation replay from
            // the start every time the popup opens.
            foreach (DoozyUI.UIElement element in animatedUiComponents)
            {
                element.Hide(true);
                element.Show(false);
            }
        }
        else
        {
            UIManager.HideUiElement("RewardPopUp");
        }
    }

    public override void OnOpen()
    {
    }

    public void OnContinueButton()
    {
        ShowRewardPopup(false);

        // Uses initialPrestige because Update has moved startPrestige to the end value. If the
        // pre-match prestige gives a different rank than the current one, the division changed and
        // the new-division scene plays; otherwise the connection is dropped and the main menu
        // loads.
        int newDiv = MetaCloud.GetPrestigeRank("free_for_all", (int)Mathf.Floor(initialPrestige));
        Debug.Log($"startPrestige = {initialPrestige}, StartDiv = {newDiv}, current rank = { PlayerCloud.GetPrestigeCurrentRank("free_for_all")}");

        if (newDiv != PlayerCloud.GetPrestigeCurrentRank("free_for_all"))
        {
            BattleSceneManager.Instance.SetScene( new GA.NewDivisionScene());
        }
        else
        {
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kNone);
            SceneManager.LoadScene("MainMenu");
        }
    }

    #region Basic UI Functionality
    public override void Close()
    {
        ShowRewardPopup(false);
    }

    public override void OnClose()
    {
        
    }
    #endregion
}
