using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GA;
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
    public class StoreTests : GameTest
    {
        readonly List<string> posted = new List<string>();
        readonly List<CurrencyItem> changes = new List<CurrencyItem>();

        void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Listen();
        }

        void Listen()
        {
            foreach (var name in new[] { "STORE_PURCHASE_ITEM", "STORE_PURCHASE_GEMS" }) Notification.AddListener(name, info => posted.Add(name));
            Notification.AddListener("CURRENCY_CHANGE", info => changes.Add(info.Get<CurrencyItem>(0)));
        }

        /// <summary>A battle fought with the chest slots full (the chest's tier by the division that prestige reaches), to the reward screen, where the player taps the slots-full overlay.</summary>
        void ToSlotsFull(string tier, long prestige)
        {
            FrameTests.ToReward(true, prestige, true);
            Listen();
            Assert.Equal(tier, OverflowChestManager.ItemId);
            Engine.Tap("Canvas/RewardPopUp/Panel/FullChest/SlotsFull");
            Engine.Run(0.2f);
        }

        static Transform Shelf(string category) { return GameObject.Find("Canvas/Store/Scroll/Content/" + category).transform; }

        static PurchaseItem Tile(string category, int index) { return Shelf(category).GetChild(index).GetComponent<PurchaseItem>(); }

        static List<GSData> Sent(string requestClass, string eventKey = null)
        {
            return Backend.Requests.Where(r => r.GetString("@class") == "." + requestClass && (eventKey == null || r.GetString("eventKey") == eventKey)).ToList();
        }

        static bool Shown(string path) { return GameObject.Find(path) != null; }

        [Fact]
        public void StoreScreenFillsAShelfPerCategoryAndScrollsToOne()
        {
            ToMainMenu();
            Assert.Equal(new[] { 3, 2, 2, 2 }, Player.Scenes.StoreCategories.Select(c => Shelf(c).childCount).ToArray());
            var gold = Tile("gold", 0);
            Assert.Equal("A PILE OF GOLD", gold.textLabel.text);
            Assert.Equal("10", gold.textCostInGame.text);
            Assert.Equal("100", gold.textBuyAmount.text);
            Assert.Equal("gold_pack_01", gold.purchaseItemIcon.GetComponent<Image>().sprite.name);
            Assert.Equal("$0.99", Tile("gems", 0).textCostMoney.text);
            Assert.Equal(Color.white, gold.textCostInGame.color);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Tile("gold", 2).textCostInGame.color);

            Engine.Tap("Canvas/Store/Categories/potion");
            Assert.Equal(3 * 680f, GameObject.Find("Canvas/Store/Scroll/Content").GetComponent<RectTransform>().anchoredPosition.y);
        }

        [Fact]
        public void BuyingGoldWithGemsChangesBothBalances()
        {
            ToMainMenu();
            Engine.Tap(Tile("gold", 0).gameObject);
            Engine.Run(0.5f);
            var request = Assert.Single(Sent("LogEventRequest", "store_purchase_item"));
            Assert.Equal("gold_pack_01", request.GetString("item_id"));
            Assert.Contains("STORE_PURCHASE_ITEM", posted);
            Assert.Contains(changes, c => c.type == CurrencyType.Gems && c.value == 40);
            Assert.Equal(40, PlayerCloud.GetCurrency(CurrencyType.Gems));
            Assert.Equal(600, PlayerCloud.GetCurrency(CurrencyType.Gold));
        }

        [Fact]
        public void TooFewGemsOpenNotEnoughGemsAndSendsNothing()
        {
            ToMainMenu();
            Engine.Tap(Tile("gold", 2).gameObject);
            Engine.Run(0.5f);
            Assert.True(Shown("Canvas/NotEnoughGems"));
            Assert.Empty(Sent("LogEventRequest", "store_purchase_item"));
        }

        /// <summary>A bare chest reveal (the [Chests] prefab stands elsewhere): the notification with its observer, whose open data is the bundle asked for.</summary>
        static void BareReveal()
        {
            Engine.RegisterResource("PopupChestUnlock", () => Engine.Prefab(() =>
            {
                var root = new GameObject("PopupChestUnlock", typeof(DoozyUI.UINotification));
                var body = new GameObject("PopupChestUnlock", typeof(Canvas), typeof(DoozyUI.UIElement), typeof(PopupObserver));
                body.transform.SetParent(root.transform, false);
                return root;
            }));
        }

        static PopupChestUnlock.UnlockBundle Revealed()
        {
            var observer = GameObject.Find("PopupChestUnlock(Clone)/PopupChestUnlock").GetComponent<PopupObserver>();
            return (PopupChestUnlock.UnlockBundle)typeof(PopupObserver).GetField("openData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(observer);
        }

        [Fact]
        public void BuyingAPotionRevealsTheConsumableToItsEndAndAddsIt()
        {
            ToMainMenu();
            object[] claim = null;
            Notification.AddListener("CHEST_CLAIM", info => claim = new[] { info.Get<object>(0), info.Get<object>(1), info.Get<object>(2) });
            Engine.Tap(Tile("potion", 0).gameObject);
            Assert.True(Shown("PopupWait(Clone)"));
            Engine.Run(0.5f);
            Assert.Equal("potion_damage", Assert.Single(Sent("LogEventRequest", "store_purchase_item")).GetString("item_id"));
            var reward = Assert.Single(Revealed().rewardList);
            Assert.Equal(("ConsumableBattleItem", "damage_potion", 1, 1), (reward.category, reward.itemId, reward.amount, reward.dropCount));
            Assert.Equal("potion_damage", claim[0]);
            Assert.Equal("shop", claim[2]);
            Assert.Contains("STORE_PURCHASE_ITEM", posted);
            Assert.Contains(changes, c => c.type == CurrencyType.Gems && c.value == 45);
            Assert.False(Shown("PopupWait(Clone)"));
            Assert.Equal(1, Prirofen.Gamesparks.Modules.Inventory.ConsumableModule.GetBattleConsumableItem(2).Value);

            const string reveal = "PopupChestUnlock(Clone)/PopupChestUnlock";
            Engine.Tap(reveal + "/Next");
            Assert.Equal("DAMAGE POTION", GameObject.Find(reveal + "/Card/Type").GetComponent<Text>().text);
            Engine.Run(2.6f);
            Engine.Tap(reveal + "/Next");
            Assert.False(Shown(reveal));
        }

        [Fact]
        public void AnAdsTicketPotionSkipsTheGemCheckThatStopsATooDearChestAndTheServerRefusesItWithoutATicket()
        {
            ToMainMenu();
            BareReveal();
            Engine.Tap(Tile("chest", 1).gameObject);
            Engine.Run(0.5f);
            Assert.True(Shown("Canvas/PopupNotEnoughGems"));
            Assert.Empty(Sent("LogEventRequest", "store_purchase_item"));

            Assert.Equal(0, PlayerCloud.GetCurrency(CurrencyType.AdsTicket));
            Engine.Tap(Tile("potion", 1).gameObject);
            Engine.Run(0.5f);
            Assert.Equal("potion_ad", Assert.Single(Sent("LogEventRequest", "store_purchase_item")).GetString("item_id"));
            Assert.DoesNotContain("STORE_PURCHASE_ITEM", posted);
            Assert.False(Shown("PopupChestUnlock(Clone)/PopupChestUnlock"));
            Assert.False(Shown("PopupWait(Clone)"));
            Assert.Equal(50, PlayerCloud.GetCurrency(CurrencyType.Gems));
        }

        [Fact]
        public void BuyingGemsFailsUnpaid()
        {
            ToMainMenu();
            Engine.Tap(Tile("gems", 0).gameObject);
            Engine.Run(0.5f);
            Assert.True(Shown("Canvas/PopupError"));
            Assert.Empty(Sent("GooglePlayBuyGoodsRequest"));
            Assert.Empty(Billing.Confirmed);
            Assert.Equal(50, PlayerCloud.GetCurrency(CurrencyType.Gems));
        }

        [Fact]
        public void APaidGemPurchaseIsVerifiedByGameSparksThenConsumed()
        {
            ToMainMenu();
            string version = null;
            Notification.AddListener("GAMESPARKS_VERSION_CLIENT", info => version = info.Get<string>(0));
            Billing.PayNextPurchase();
            Engine.Tap(Tile("gems", 0).gameObject);
            Engine.Run(0.5f);
            var receipt = Assert.Single(Sent("GooglePlayBuyGoodsRequest"));
            Assert.Contains("ga_cashbundle_01", receipt.GetString("signedData"));
            Assert.Equal(new[] { "ga_cashbundle_01" }, Billing.Confirmed);
            Assert.Contains("STORE_PURCHASE_GEMS", posted);
            Assert.Contains(changes, c => c.type == CurrencyType.Gems && c.value == 130);
            Assert.False(Shown("Canvas/PopupError"));
            Assert.Equal(PlayerRecord.Read("validateClientVersion")["client_version"], version);
        }

        [Fact]
        public void ChestSlotsFullOpensTheOverflowChestWithGems()
        {
            ToSlotsFull("ChestSilver", 0);
            Assert.Equal("ChestSilver", GameObject.Find("PopupChestSlotsFull(Clone)/PopupChestSlotsFull/Chest").GetComponent<Image>().sprite.name);
            Assert.Equal("20", GameObject.Find("PopupChestSlotsFull(Clone)/PopupChestSlotsFull/OpenWithGems/Price").GetComponent<Text>().text);
            Engine.Tap("PopupChestSlotsFull(Clone)/PopupChestSlotsFull/OpenWithGems");
            Engine.Run(0.5f);
            var request = Assert.Single(Sent("LogEventRequest", "store_purchase_item"));
            Assert.Equal("overflow_chest_silver", request.GetString("item_id"));
            Assert.Equal("overflow_chest", request.GetString("store_type"));
            Assert.Equal(string.Empty, OverflowChestManager.ItemId);
            Assert.False(Shown("PopupChestSlotsFull(Clone)/PopupChestSlotsFull"));
            Assert.Contains(changes, c => c.type == CurrencyType.Gems && c.value == 30);
        }

        [Fact]
        public void ChestSlotsFullWithTooFewGemsOffersTheGemBundleWhichFailsUnpaid()
        {
            ToSlotsFull("ChestGold", 220);
            Engine.Tap("PopupChestSlotsFull(Clone)/PopupChestSlotsFull/OpenWithGems");
            Engine.Run(0.2f);
            Assert.Equal("$0.99", GameObject.Find("PopupChestSlotsFullBuyGems(Clone)/PopupChestSlotsFullBuyGems/Price").GetComponent<Text>().text);
            Engine.Tap("PopupChestSlotsFullBuyGems(Clone)/PopupChestSlotsFullBuyGems/BuyGems");
            Engine.Run(0.5f);
            Assert.Empty(Sent("LogEventRequest", "store_purchase_item"));
            Assert.Empty(Sent("GooglePlayBuyGoodsRequest"));
            Assert.True(Shown("PopupChestSlotsFullBuyGems(Clone)/PopupChestSlotsFullBuyGems"));
        }

        [Fact]
        public void NoRewardedVideoEverPlays()
        {
            ToMainMenu();
            var states = new List<string>();
            GameManager.Get.adsNetwork.WatchVideoRewardAd((state, tag) => states.Add(state));
            Engine.Tap("Canvas/Store/FreeGems");
            Engine.Run(6f);
            Assert.Equal(new[] { "timer_fail" }, states);
            Assert.Empty(Sent("LogEventRequest", "watch_video_gem_reward_ad"));

            DoozyHelper.Get.ShowModalWindow("PopupNoAdsAvailable", "main_screen_and_chest_pop_up/chest_open_speedup_no_ad");
            Engine.Run(0.2f);
            Assert.Equal("No video is available right now. Please try again later.", GameObject.Find("PopupNoAdsAvailable(Clone)/PopupNoAdsAvailable/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void TheSpecialDealShowsItsTimerTheListingRefreshesAtItsNextUpdateAndTheUnavailablePopupCloses()
        {
            ToMainMenu();
            Assert.True(Shown("Canvas/Store/SpecialDeal/Banner"));
            Engine.Run(1f);
            Assert.Matches(@"^\d\d:\d\d:\d\d$", GameObject.Find("Canvas/Store/SpecialDeal/Banner/Timer").GetComponent<Text>().text);
            var listing = GA.Modules.Store.StoreModule.GetStoreData();
            System.Func<List<Transform>> shelves = () => GameObject.Find("Canvas/Store/Scroll/Content").GetComponentsInChildren<Transform>(true).Where(t => t.name == "Shelf(Clone)" || t.name == "Spacer(Clone)").ToList();
            var first = shelves().Count;
            Assert.Empty(Sent("LogEventRequest", "store_retrieve_listing"));
            Engine.Run(61f);
            Assert.Single(Sent("LogEventRequest", "store_retrieve_listing"));
            Assert.Equal(first, shelves().Count(t => t.gameObject.activeSelf));
            Assert.Equal(first, shelves().Count);
            Assert.True(GA.Modules.Store.StoreModule.GetStoreData().next_update > listing.next_update);

            DoozyHelper.Get.ShowModalWindow("PopupContentUnavailable", TapjoyUnity.TJPlacement.CreatePlacement("SpecialDeal"));
            Engine.Run(0.2f);
            Engine.Tap("PopupContentUnavailable(Clone)/PopupContentUnavailable/ShowOffers");
            Engine.Run(0.2f);
            Assert.False(Shown("PopupContentUnavailable(Clone)/PopupContentUnavailable"));
        }
    }
}
