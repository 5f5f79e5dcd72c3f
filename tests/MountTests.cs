using System.Collections.Generic;
using System.Linq;
using GA.UI;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class MountTests : GameTest
    {
        readonly List<string> posted = new List<string>();

        void OpenCollection()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f);
            Engine.Run(1f);
            Engine.Tap("Canvas/Collection/BeastsTab");
            Engine.Run(1f);
            foreach (var key in new[] { "UPGRADE", "UPDATE_ITEM", "CURRENCY_CHANGE", "GAMESPARKS_ERROR" })
                Notification.AddListener(key, info => posted.Add(key));
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        static GameObject Slot(int i) { return GameObject.Find("Canvas/Collection/MountSlots/Grid").transform.GetChild(i).gameObject; }

        [Fact]
        public void GridShowsOwnedMountsWithLevelsAndLocksTheOthers()
        {
            OpenCollection();
            Assert.Equal(9, GameObject.Find("Canvas/Collection/MountSlots/Grid").transform.childCount);
            Assert.Equal("2", Slot(0).transform.Find("Level").GetComponent<Text>().text);
            var phoenix = Enumerable.Range(0, 9).Select(Slot).Single(s => s.GetComponent<MountSlot>().mountType == "Phoenix");
            Assert.True(phoenix.transform.Find("Unlock").gameObject.activeSelf);
            Assert.Equal("Unlock at division 6", phoenix.transform.Find("Unlock/Text").GetComponent<Text>().text);
            Engine.Tap(Slot(1));
            Engine.Step();
            Assert.Equal("BOAR", Text("Canvas/Collection/MountDetails/Name"));
            Engine.Tap(Slot(5));
            Engine.Step();
            Assert.Equal("HORSE", Text("Canvas/Collection/MountDetails/Name"));
        }

        [Fact]
        public void DetailsShowXpGoldAndUnownedUnlockDivision()
        {
            OpenCollection();
            Assert.Equal("BEAR", Text("Canvas/Collection/MountDetails/Name"));
            Assert.Equal("TANK", Text("Canvas/Collection/MountDetails/Role"));
            Assert.Equal("Common", Text("Canvas/Collection/MountDetails/Rarity"));
            Assert.Equal("4/4", Text("Canvas/Collection/MountDetails/XPBar/Progress"));
            Assert.Equal("20", Text("Canvas/Collection/MountDetails/Upgrade/Gold"));
            Assert.Equal("100", Text("Canvas/Collection/MountDetails/Stats/Hp/Value"));
            GameObject.Find("Canvas/Collection/MountDetails").GetComponent<MountDetailsPanel>().SetUnownedMount("Phoenix");
            Assert.Equal("Unlock at division 6", Text("Canvas/Collection/MountDetails/Locked/UnlockText"));
            Assert.Equal("??", Text("Canvas/Collection/MountDetails/Stats/Hp/Value"));
        }

        static string[] Upgrades() { return Backend.Requests.Where(r => r.GetString("eventKey") == "mountLevelUp_test").Select(r => r.GetString("mount")).ToArray(); }

        [Fact]
        public void TwoUpgradesGiveEachMountItsNextLevelAndTakeEachCostAndATooDearOneOpensNotEnoughGold()
        {
            OpenCollection();
            Engine.Tap("Canvas/Collection/MountDetails/Upgrade/UpgradeButton");
            Engine.Run(1f);
            Assert.Contains("UPGRADE", posted);
            Assert.Contains("UPDATE_ITEM", posted);
            var rows = Object.FindObjectsOfType<MountStatsData>().Where(r => r.gameObject.activeInHierarchy).ToList();
            Assert.Contains(rows, r => r.statRating.text == "100" && r.statXPAdd.text == "+10");
            Assert.Equal(".Lvl 3", Text("Canvas/Collection/MountDetails/Level"));
            Assert.Equal("110", Text("Canvas/Collection/MountDetails/Stats/Hp/Value"));
            Assert.Equal(500 - 20, GA.PlayerCloud.GetCurrency(CurrencyType.Gold));

            Engine.Tap(Slot(3));
            Engine.Step();
            Engine.Tap("Canvas/Collection/MountDetails/Upgrade/UpgradeButton");
            Engine.Run(1f);
            Assert.Equal(".Lvl 2", Text("Canvas/Collection/MountDetails/Level"));
            Assert.Equal(500 - 20 - 50, GA.PlayerCloud.GetCurrency(CurrencyType.Gold));
            Assert.Equal("3", Slot(0).transform.Find("Level").GetComponent<Text>().text);

            Engine.Tap(Slot(2));
            Engine.Step();
            Assert.Equal("1000", Text("Canvas/Collection/MountDetails/Upgrade/Gold"));
            Engine.Tap("Canvas/Collection/MountDetails/Upgrade/UpgradeButton");
            Engine.Run(0.5f);
            Assert.NotNull(GameObject.Find("PopupNotEnoughGold(Clone)"));
            Assert.Equal(new[] { "Bear", "Scorpion" }, Upgrades());
        }

        [Fact]
        public void UpgradeShortOfXpOpensPopupAndSendsNothing()
        {
            OpenCollection();
            Engine.Tap(Slot(1));
            Engine.Step();
            var before = Backend.Requests.Count;
            Engine.Tap("Canvas/Collection/MountDetails/Upgrade/UpgradeDisabled");
            Engine.Run(0.5f);
            Assert.NotNull(GameObject.Find("PopupNotEnoughMounts(Clone)"));
            Assert.DoesNotContain(Backend.Requests.Skip(before), r => r.GetString("eventKey") == "mountLevelUp_test");
        }

        [Fact]
        public void LoadoutShowsPotionsAndEquipsOne()
        {
            OpenCollection();
            Engine.Tap("Canvas/Collection/Potions");
            Engine.Step();
            var grid = GameObject.Find("Canvas/Collection/MountDetails/Loadout/Grid").transform;
            Assert.Equal(3, grid.childCount);
            Assert.True(grid.GetChild(0).Find("Available").gameObject.activeSelf);
            Assert.True(grid.GetChild(1).Find("OutOfStock").gameObject.activeSelf);
            Assert.True(grid.GetChild(2).Find("Locked").gameObject.activeSelf);
            Engine.Tap(grid.GetChild(0).gameObject);
            Engine.Run(0.5f);
            Assert.Equal("Speed Potion", Text("Canvas/Collection/MountDetails/PotionDetails/Name"));
            Assert.Contains(Backend.Requests, r => r.GetString("eventKey") == "battle_consumable_equip");
            Assert.Contains("speed_potion", GSJson.To(PlayerRecord.Container("Bear")));
        }

        [Fact]
        public void AbilityButtonsOpenTheTooltipInTheChosenLanguage()
        {
            OpenCollection();
            Engine.Tap("Canvas/Collection/MountDetails/PrimaryAbility");
            Engine.Run(0.2f);
            Assert.Equal("Ground Slam", Text("PopupTooltip(Clone)/PopupTooltip/Title"));
            Engine.Tap("PopupTooltip(Clone)/PopupTooltip/Close");
            Engine.Tap("Canvas/Language/ko");
            Engine.Tap("Canvas/Collection/MountDetails/SecondaryAbility");
            Engine.Run(0.2f);
            Assert.Equal("불구", Text("PopupTooltip(Clone)/PopupTooltip/Title"));
            Assert.Equal("패시브 능력", Text("PopupTooltip(Clone)/PopupTooltip/Category"));
        }

        [Fact]
        public void TheBulletinPostOpensTheOldPopupWithStatRowsRarityAndPotions()
        {
            OpenCollection();
            Engine.Tap("Canvas/Bulletin/Posts/BulletinNews(Clone)#2/more");
            Engine.Run(0.5f);
            const string popup = "MountPopUp(Clone)/MountPopUp";
            Assert.Equal("Common", Text(popup + "/RarityText"));
            Assert.Equal("rarityBG_bronze", GameObject.Find(popup + "/RarityColour").GetComponent<Image>().sprite.name);
            Assert.Equal("2", Text(popup + "/Card/Level"));
            Assert.Equal("Bear", Text(popup + "/Stats/Name"));
            Assert.Equal("20", Text(popup + "/Stats/Upgrade/Gold"));
            var rows = GameObject.Find(popup + "/Stats/Grid").GetComponentsInChildren<MountStatsData>().Select(r => r.statRating.text);
            Assert.Equal(new[] { "100", "10", "1", "5", "8 sec" }, rows);
            Assert.Equal(3, GameObject.Find(popup + "/Loadout/Grid").transform.childCount);
        }

        [Fact]
        public void XpSliderRarityBorderAndBarsShowTheirValues()
        {
            OpenCollection();
            var bar = GameObject.Find("Canvas/Collection/MountDetails/XPBar").GetComponent<MountXPSlider>();
            bar.Init("Boar");
            Assert.Equal("1 / 2", bar.textProgress.text);
            Assert.False(bar.levelUpArrowAnimator.gameObject.activeSelf);
            bar.AnimateGain(1, false);
            Engine.Run(1.5f);
            Assert.Equal("2 / 2", bar.textProgress.text);
            Assert.True(bar.levelUpArrowAnimator.gameObject.activeSelf);
            GA.PlayerCloud.SetMountLevel("Bear", GA.MetaCloud.GetMountModuleInfo().maxLevel);
            bar.Init("Bear");
            Assert.False(bar.textProgress.gameObject.activeSelf);
            Assert.Equal("MAX", bar.textMax.text);

            Assert.Equal("1", Text("Canvas/Collection/Featured/Level"));
            Assert.Equal("RarityBorders_Bronze", GameObject.Find("Canvas/Collection/Featured/Frame").GetComponent<Image>().sprite.name);
            Assert.InRange(GameObject.Find("Canvas/Collection/Progress").GetComponent<Slider>().value, 0.5f, 1f);

            var ring = GameObject.Find("Canvas/Collection/MountDetails/Compatibility").GetComponent<CompatibilitySlider>();
            ring.SetSlider(0.5f);
            ring.projectedFill = 0.8f;
            Engine.Run(2f);
            Assert.Equal(0.8f, ring.projectedFillImage.fillAmount, 2);
            Assert.Equal(0, ring.projectedFillImage.transform.GetSiblingIndex());
            ring.projectedFill = 0.2f;
            Engine.Run(2f);
            Assert.Equal(1, ring.projectedFillImage.transform.GetSiblingIndex());
            Assert.Equal(ring.projectColourLess, ring.currentFillImage.color);
        }

        [Fact]
        public void SwipeTurnsTheModelAndUnownedMountsAreDarkened()
        {
            OpenCollection();
            var model = GameObject.Find("Canvas/Collection/MountDetails/Model");
            Engine.Swipe(model, new Vector2(300f, 0f), new Vector2(100f, 0f), 0.5f);
            Engine.Run(0.5f);
            var held = model.transform.localEulerAngles.y;
            Assert.InRange(held, 90f, 100f);
            Engine.Run(0.5f);
            Assert.True(model.transform.localEulerAngles.y > held + 1f);
            Engine.Tap(Slot(1));
            Engine.Step();
            Assert.Equal(0f, model.transform.localEulerAngles.y, 1);
            Assert.Equal(Color.white, model.transform.Find("BoarModel(Clone)/BoarBody").GetComponent<Renderer>().material.color);
            GameObject.Find("Canvas/Collection/MountDetails").GetComponent<MountDetailsPanel>().SetUnownedMount("Phoenix");
            var phoenix = model.transform.Find("PhoenixModel(Clone)");
            Assert.True(phoenix.gameObject.activeSelf);
            Assert.Equal(phoenix.GetComponent<MountModelDisplay>().altColor, phoenix.Find("PhoenixBody").GetComponent<Renderer>().material.color);
        }
    }
}
