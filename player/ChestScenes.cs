// The chest and reward objects of the main menu: the chest module, the currency tokens that fly to the wallet's hot spots, the battle chest slots, the free chest and the chest popups; the battle's reward screen.
using System.Collections.Generic;
using DoozyUI;
using GA;
using GA.Modules.Chest;
using GA.UI;
using Prirofen.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The chest module (free-chest and chest-group updates from the backend), the wallet's token hot spots, the token layer and the burst played where a token lands.</summary>
        public static void Chests(Transform canvas)
        {
            new GameObject("Chests", typeof(ChestModule));

            var particles = Ui("UIParticles", canvas, typeof(UIParticleController)).GetComponent<UIParticleController>();
            var burst = Ui("GetCurrency", particles.transform, typeof(ParticleSystem), typeof(UIParticleSystem));
            particles.particleList.Add(new UIParticleController.ParticleItem { type = UIParticleController.ParticleTypes.GetCurrency, particle = burst.GetComponent<UIParticleSystem>() });

            var wallet = Ui("Wallet", canvas);
            var tokens = Ui("Tokens", canvas, typeof(TokenManager)).GetComponent<TokenManager>();
            tokens.tokenPrefab = TokenPrefab();
            var x = 200f;
            foreach (var type in new[] { CurrencyType.Gold, CurrencyType.Gems })
            {
                var spot = Ui(type.ToString(), wallet.transform, typeof(HotSpot)).GetComponent<HotSpot>();
                spot.id = type.ToString();
                spot.transform.position = new Vector3(x, 600f, 0f);
                spot.particlePosition = new Vector3(x, 600f, 0f);
                Label("Amount", spot.transform, "");
                tokens.tokenData.Add(new TokenManager.TokenData { type = type, myImage = Art("icon_" + type), hotSpotID = type.ToString() });
                x += 200f;
            }

            ChestIcons();
            ChestPopups();
            var slots = Ui("BattleChests", canvas);
            for (var i = 0; i < 4; i++) BattleChestSlot(i, slots.transform);
            FreeChestButton(canvas);
            FanMailChestButton(canvas);
        }

        /// <summary>The chest module kept from login on: it holds the free chests the server pushes with the player's bundle.</summary>
        public static void ChestModuleObject()
        {
            new GameObject("ChestModule", typeof(ChestModule));
        }

        static void ChestIcons()
        {
            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "chests";
            icons.iconResourceList = new List<IconResource.Item>();
            foreach (var id in new[] { "ChestWood", "ChestSilver", "ChestGold", "chest_wood", "chest_silver", "chest_gold", "Gold", "Gems", "division_0" })
            {
                icons.iconResourceList.Add(new IconResource.Item { type = id, name = id, image = Art(id), alternateSprite = Art(id + "_open") });
            }
            AddIcons(icons);
        }

        /// <summary>The parts a battle chest slot and its popup share: the chest image, the timer, the pay-to-open price, the open and unlock marks.</summary>
        static void ChestParts(BattleChest chest, Transform t, bool inChest = false)
        {
            chest.ChestSilver = Art("chest_silver");
            chest.ChestGold = Art("chest_gold");
            chest.ChestPlatinum = Art("chest_platinum");
            chest.ChestImage = Ui("Chest", t, typeof(Image)).GetComponent<Image>();
            chest.chestOutline = Ui("Outline", t, typeof(Image));
            chest.chestOutline.SetActive(false);
            var parts = inChest ? chest.ChestImage.transform : t;
            var timer = Ui("Timer", parts, typeof(Text), typeof(Animator), typeof(TimerUpdate), typeof(ChestTimer));
            chest.ChestTimer = timer;
            chest.timerText = timer.GetComponent<Text>();
            chest.chestTimer = timer.GetComponent<ChestTimer>();
            chest.PayToOpenGreenObj = Ui("PayToOpen", parts, typeof(Image));
            chest.PayToOpenOpen = Label("Open", parts, "OPEN").gameObject;
            chest.PayToOpenPrice = Ui("Price", parts, typeof(Image));
            chest.PriceText = Label("Gems", chest.PayToOpenPrice.transform, "").gameObject;
            chest.Unlock = Label("Unlock", parts, "UNLOCK").gameObject;
            foreach (var part in new[] { timer, chest.PayToOpenGreenObj, chest.PayToOpenOpen, chest.PayToOpenPrice, chest.Unlock }) part.SetActive(false);
        }

        static void BattleChestSlot(int index, Transform parent)
        {
            var slot = Ui("Slot" + index, parent, typeof(Image), typeof(Button), typeof(BattleChest));
            slot.transform.position = new Vector3(100f + 200f * index, 200f, 0f);
            var chest = slot.GetComponent<BattleChest>();
            chest.index = index;
            ChestParts(chest, slot.transform, true);
            chest.unityChest = chest.ChestImage.gameObject;
            Engine.Wire(slot.GetComponent<Button>().onClick, chest, "openBattleChestPopUp");
        }

        static void FreeChestButton(Transform canvas)
        {
            var go = Ui("FreeChest", canvas, typeof(Image), typeof(Button), typeof(FreeChest));
            var free = go.GetComponent<FreeChest>();
            free.enabledChest = Ui("Chest", go.transform, typeof(Image));
            free.disabledChest = Ui("ChestGrey", go.transform, typeof(Image));
            free.chestCountText = Label("Count", free.enabledChest.transform, "");
            free.timerObject = Ui("Timer", go.transform, typeof(Text), typeof(Animator), typeof(TimerUpdate), typeof(ChestTimer));
            free.timer = free.timerObject.GetComponent<ChestTimer>();
            Engine.Wire(go.GetComponent<Button>().onClick, free, "OnChestClicked");
        }

        static void FanMailChestButton(Transform canvas)
        {
            var go = Ui("FanMailChest", canvas, typeof(Button), typeof(FanMailChest));
            var fan = go.GetComponent<FanMailChest>();
            FanMailParts(fan, go.transform);
            Engine.Wire(go.GetComponent<Button>().onClick, fan, "openBattleChestPopUp");
        }

        static void FanMailParts(FanMailChest fan, Transform t)
        {
            fan.chestObject = Ui("Chest", t, typeof(Image));
            fan.unityChest = fan.chestObject.GetComponent<Image>();
            fan.chestCount = Label("Count", t, "");
            fan.ChestTimer = Ui("Timer", t, typeof(Text), typeof(Animator), typeof(TimerUpdate), typeof(ChestTimer));
            fan.timerText = fan.ChestTimer.GetComponent<Text>();
            fan.chestTimer = fan.ChestTimer.GetComponent<ChestTimer>();
            fan.ChestGrey = Ui("ChestGrey", t, typeof(Image));
            fan.ChestGrey.SetActive(false);
            fan.Unlock = Label("Unlock", t, "OPEN").gameObject;
        }

        /// <summary>The chest popups the game opens by name: a battle chest's (PopupMiniChestTimerUnlock), the free chest's, the older fan-mail chest's and the reveal (PopupChestUnlock).</summary>
        public static void ChestPopups()
        {
            RegisterPopup("PopupMiniChestTimerUnlock", (body, observer) =>
            {
                var popup = body.GetComponent<BattleChestPopUp>();
                popup.popup = observer;
                ChestParts(popup, body.transform);
                popup.divisionIcon = Ui("Division", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                popup.AdvanceButton = Wired("Advance", body.transform, popup, "advanceChest").gameObject;
                popup.AdvanceText = Label("Time", popup.AdvanceButton.transform, "");
                Wired("UnlockChest", popup.Unlock.transform, popup, "unlockBattleChest");
                Wired("PayGems", popup.PayToOpenPrice.transform, popup, "payForBattleChest");
                Wired("OpenChest", popup.PayToOpenOpen.transform, popup, "openBattleChest");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(BattleChestPopUp));

            RegisterPopup("PopupFreeChest", (body, observer) =>
            {
                var popup = body.GetComponent<FreeChestPopup>();
                popup.popup = observer;
                popup.element = observer.element;
                popup.chestImage = Ui("Chest", body.transform, typeof(Image)).GetComponent<Image>();
                popup.divisionEmblem = Ui("Division", body.transform, typeof(Image)).GetComponent<Image>();
                Wired("Open", body.transform, popup, "OnOpenButton");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(FreeChestPopup));

            RegisterPopup("PopupFanMailChestUnlock", (body, observer) =>
            {
                var popup = body.GetComponent<FanMailChestPopUp>();
                popup.popup = observer;
                FanMailParts(popup, body.transform);
                popup.divisionIcon = Ui("Division", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                Wired("OpenChest", popup.Unlock.transform, popup, "openBattleChest");
                Wired("UnlockChest", body.transform, popup, "unlockBattleChest");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(FanMailChestPopUp));

            RegisterPopup("PopupChestUnlock", (body, observer) => ChestReveal(body.GetComponent<PopupChestUnlock>(), observer), typeof(PopupChestUnlock));
        }

        static void ChestReveal(PopupChestUnlock reveal, PopupObserver observer)
        {
            var t = reveal.transform;
            reveal.root = observer.element;
            reveal.popup = observer;
            reveal.raritySpritesRes = Rarities();
            reveal.chestAnimator = Ui("ChestAnimation", t, typeof(Animator)).GetComponent<Animator>();
            reveal.glowAnimator = Ui("Glow", t, typeof(Animator)).GetComponent<Animator>();
            reveal.chestImage = Ui("ChestClosed", t, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            reveal.chestImageGlow = Ui("ChestClosedGlow", t, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            reveal.chestOpenImage = Ui("ChestOpen", t, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            reveal.chestOpenImageGlow = Ui("ChestOpenGlow", t, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();

            var card = Ui("Card", t, typeof(Image), typeof(ChestUnlockCard));
            reveal.mountIconContainer = Ui("Mount", card.transform);
            reveal.rewardIconMount = Ui("Icon", reveal.mountIconContainer.transform, typeof(Image)).GetComponent<Image>();
            reveal.mountRarityImage = Ui("Rarity", reveal.mountIconContainer.transform, typeof(Image)).GetComponent<Image>();
            reveal.currencyIconContainer = Ui("Currency", card.transform);
            reveal.rewardIconCurrency = Ui("Icon", reveal.currencyIconContainer.transform, typeof(Image)).GetComponent<Image>();
            reveal.potionIconContainer = Ui("Potion", card.transform);
            reveal.rewardIconPotion = Ui("Icon", reveal.potionIconContainer.transform, typeof(Image)).GetComponent<Image>();
            reveal.textItemCategory = Label("Category", card.transform, "");
            reveal.textItemType = Label("Type", card.transform, "");
            reveal.rarityLabel = Ui("RarityLabel", card.transform);
            reveal.textRarity = Label("Text", reveal.rarityLabel.transform, "");
            reveal.textItemCount = Label("Count", card.transform, "");
            reveal.newLabel = Label("New", card.transform, "NEW").gameObject;

            var bar = Ui("XPBar", card.transform, typeof(Slider), typeof(GA.UI.MountXPSlider)).GetComponent<GA.UI.MountXPSlider>();
            bar.slider = bar.GetComponent<Slider>();
            bar.fillImage = Ui("Fill", bar.transform, typeof(Image)).GetComponent<Image>();
            bar.fillCapLeftImage = Ui("CapLeft", bar.transform, typeof(Image)).GetComponent<Image>();
            bar.fillCapRightImage = Ui("CapRight", bar.transform, typeof(Image)).GetComponent<Image>();
            bar.levelUpArrowAnimator = Ui("LevelUpArrow", bar.transform, typeof(Animator)).GetComponent<Animator>();
            bar.textProgress = Label("Progress", bar.transform, "");
            bar.textMax = Label("Max", bar.transform, "MAX");
            reveal.xpSlider = bar;

            var remaining = Ui("Remaining", t, typeof(Image));
            reveal.textRewardItemCount = Label("Count", remaining.transform, "");
            reveal.textRewardItemCountTotal = Label("Total", remaining.transform, "");
            Wired("Next", t, reveal, "Next");
        }

        static Token TokenPrefab()
        {
            return Engine.Prefab(() =>
            {
                var token = Ui("Token", null, typeof(Image), typeof(Token)).GetComponent<Token>();
                token.mySprite = token.GetComponent<Image>();
                token.amount = Label("Amount", token.transform, "");
                return token.gameObject;
            }).GetComponent<Token>();
        }
    
        /// <summary>The battle's reward screen ("RewardPopUp", shown by RewardScene): the prestige bar across divisions, the arenas, gold, the chest and its slots-full overlay, continue.</summary>
        public static CombinedRewardPopup RewardScreen(Transform canvas)
        {
            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "rewards";
            icons.iconResourceList = new List<IconResource.Item>();
            var ids = new List<string> { "chest_silver", "chest_gold" };
            for (var i = 0; i <= 5; i++) ids.Add("division_" + i);
            for (var i = 1; i <= 3; i++) ids.Add("arena_" + i);
            foreach (var id in ids) icons.iconResourceList.Add(new IconResource.Item { type = id, name = id, image = Art(id), alternateSprite = Art(id) });
            AddIcons(icons);

            var go = Ui("RewardPopUp", canvas, typeof(UIElement), typeof(CombinedRewardPopup));
            var element = go.GetComponent<UIElement>();
            element.elementName = "RewardPopUp";
            element.startHidden = true;
            var popup = go.GetComponent<CombinedRewardPopup>();
            var t = go.transform;
            popup.UiElement = element;
            Image Pic(string name, Transform parent) { return Ui(name, parent, typeof(Image)).GetComponent<Image>(); }
            UIElement Glow(string name, Transform parent) { return Ui(name, parent, typeof(Image), typeof(UIElement)).GetComponent<UIElement>(); }

            var bar = Ui("Prestige", t);
            Slider Bar(string name)
            {
                var slider = Ui(name, bar.transform, typeof(Slider)).GetComponent<Slider>();
                ((RectTransform)slider.transform).sizeDelta = new Vector2(600f, 40f);
                return slider;
            }
            popup.firstSlider = Bar("FirstSlider");
            popup.mainSlider = Bar("MainSlider");
            popup.lastSlider = Bar("LastSlider");
            popup.anchorPrevious = (RectTransform)Ui("AnchorPrevious", bar.transform).transform;
            popup.anchorPrevious.anchoredPosition = new Vector2(-100f, 0f);
            popup.anchorNext = (RectTransform)Ui("AnchorNext", bar.transform).transform;
            popup.anchorNext.anchoredPosition = new Vector2(100f, 0f);
            popup.lastDivLogo = Pic("LastDivision", bar.transform);
            popup.nextDivLogo = Pic("NextDivision", bar.transform);
            popup.nextDivGlowAnimatedElement = Glow("NextDivisionGlow", bar.transform);
            popup.nextDivGlow = popup.nextDivGlowAnimatedElement.GetComponent<Image>();
            popup.nextPointGlowAnimatedElement = Glow("NextPointGlow", bar.transform);
            popup.nextPointGlow = popup.nextPointGlowAnimatedElement.GetComponent<Image>();
            popup.divisionUpParticles = Ui("DivisionUp", bar.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            popup.fans = Label("Fans", bar.transform, "");
            popup.fanChangeAddContainer = Ui("FansUp", bar.transform);
            popup.fanChangeAdd = Label("Text", popup.fanChangeAddContainer.transform, "");
            popup.fanChangeSubtractContainer = Ui("FansDown", bar.transform);
            popup.fanChangeSubtract = Label("Text", popup.fanChangeSubtractContainer.transform, "");

            var arenas = Ui("Arenas", t);
            popup.lastArena = Pic("LastArena", arenas.transform);
            popup.nextArena = Pic("NextArena", arenas.transform);
            popup.nextArenaGlowAnimatedElement = Glow("NextArenaGlow", arenas.transform);
            popup.nextArenaGlow = popup.nextArenaGlowAnimatedElement.GetComponent<Image>();
            popup.nextArenaDistantContainer = Ui("DistantArena", arenas.transform);
            popup.nextArenaDistantImage = Pic("Image", popup.nextArenaDistantContainer.transform);

            var rewards = Ui("Rewards", t);
            popup.gold = Label("Gold", rewards.transform, "");
            popup.rewardChest = Ui("Chest", rewards.transform);
            popup.chest = Pic("Image", popup.rewardChest.transform);
            popup.fullChestOverlay = Glow("SlotsFull", popup.rewardChest.transform);
            Label("Text", popup.fullChestOverlay.transform, "Chest slots full");
            popup.animatedUiComponents = new[] { Glow("Title", t) };
            Wired("Continue", t, popup, "OnContinueButton");
            return popup;
        }

        /// <summary>The older rewards panel of the tutorial battles: the chest won and the coins.</summary>
        public static rewardsPopUp RewardsPanel(Transform canvas)
        {
            var go = Ui("RewardsPanel", canvas, typeof(rewardsPopUp));
            var panel = go.GetComponent<rewardsPopUp>();
            panel.rewardsPanel = go;
            panel.coinsReceivedText = Label("Coins", go.transform, "");
            panel.bronzeChestImage = Ui("Bronze", go.transform, typeof(Image)).GetComponent<Image>();
            panel.silverChestImage = Ui("Silver", go.transform, typeof(Image)).GetComponent<Image>();
            panel.goldChestImage = Ui("Gold", go.transform, typeof(Image)).GetComponent<Image>();
            panel.platinumChestImage = Ui("Platinum", go.transform, typeof(Image)).GetComponent<Image>();
            return panel;
        }
}
}
