// The store: the ad services kept with the GameManager, the store module in SplashLogin and on the main menu's store screen (shelves per category, purchase tiles, special deal banner, free-gems video) with its popups.
using System;
using System.Collections.Generic;
using DoozyUI;
using GA;
using GA.Modules.Store;
using GA.RnD;
using GA.Systems.Ads;
using GA.UI;
using GA.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        public static readonly string[] StoreCategories = { "gold", "gems", "chest", "potion" };

        /// <summary>On the GameManager object: the ads network, Tapjoy and Tune; the currency data; the store's prices.</summary>
        public static void StoreServices(GameManager manager)
        {
            var go = manager.gameObject;
            manager.adsNetwork = go.AddComponent<AdsNetworkManager>();
            manager.adsNetwork.videoAdTimeout = 5;
            go.AddComponent<TapJoyHelper>();
            go.AddComponent<AnalyticSystemTune>();

            manager.currencyData = ScriptableObject.CreateInstance<CurrencyData>();
            foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
            {
                manager.currencyData.currencyList.Add(new CurrencyData.Item { type = type, name = type.ToString(), image = Art("currency_" + type), langKey = "currency/" + type });
            }
            Billing.Price("ga_cashbundle_01", "$0.99", "USD", 0.99m);
            Billing.Price("ga_cashbundle_02", "$4.99", "USD", 4.99m);
            Billing.Price("ga_starterpack_01", "$1.99", "USD", 1.99m);
        }

        /// <summary>SplashLogin's store module (with its IAP purchaser): it keeps the listing the backend pushes after login until MainMenu's takes it at the level load.</summary>
        public static void StoreListing()
        {
            new GameObject("Store", typeof(StoreModule));
        }

        /// <summary>The store screen, with the store module (on the storefront page, as its comment says: it takes the listing at the level load and listens from its Start, after the load has cleaned the listeners): category buttons, a scrolled content with the shelf templates and one StoreManager per category (gold, gems, chests, potions), the special deal banner, the free-gems video; the store's popups.</summary>
        public static void Store(Transform canvas)
        {
            StoreIcons();
            StorePopups(canvas);

            var screen = Ui("Store", canvas, typeof(StoreMenu), typeof(StoreModule));
            var menu = screen.GetComponent<StoreMenu>();
            menu.storeType = "basic";
            menu.gemCategoryPosition = 0.003f;
            menu.scroll = Ui("Scroll", screen.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
            var content = Ui("Content", menu.scroll.transform).GetComponent<RectTransform>();
            menu.scroll.content = content;
            menu.shelfContainer = content;
            menu.shelfPrefab = Ui("Shelf", content, typeof(Image)).GetComponent<RectTransform>();
            menu.shelfSpacerPrefab = Ui("Spacer", content).GetComponent<RectTransform>();

            var tile = TilePrefab();
            var stores = new List<StoreManager>();
            for (int i = 0; i < StoreCategories.Length; i++)
            {
                var category = StoreCategories[i];
                Type handler = category == "gold" ? typeof(PurchaseHandlerGold) : category == "gems" ? typeof(PurchaseHandlerGems) : typeof(PurchaseHandlerPotion);
                var shelf = Ui(category, content, typeof(StoreManager), handler);
                shelf.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -680 * i);
                var store = shelf.GetComponent<StoreManager>();
                store.category = category;
                store.itemPrefab = tile;
                store.itemContainer = shelf.transform;
                store.costFormat = "{0}";
                store.canPurchaseColour = Color.white;
                store.canNotPurchaseColour = new Color(0.5f, 0.5f, 0.5f);
                var purchase = shelf.GetComponent<APurchaseHandler>();
                purchase.request.eventShortCode = "store_purchase_item";
                purchase.request.attributes = new[] { new GAGSLogEventRequest.EventAttribute { eventAttribute = "store_type", eventValue = "basic" } };
                purchase.purchaseAttributeName = "item_id";
                stores.Add(store);
            }
            menu.stores = stores.ToArray();

            var categories = Ui("Categories", screen.transform);
            foreach (var category in new[] { "gold", "gem", "chest", "potion" })
            {
                var button = Button(category, categories.transform, null).gameObject.AddComponent<SetStoreCategoryPosition>();
                Label("Text", button.transform, category);
                Engine.Wire(button.GetComponent<Button>().onClick, button, "OnCliked", category);
            }

            var deal = Ui("SpecialDeal", screen.transform, typeof(PurchaseHandlerDeals), typeof(SpecialDealTJPromotion)).GetComponent<SpecialDealTJPromotion>();
            deal.DealHandler = deal.GetComponent<PurchaseHandlerDeals>();
            deal.SpecialDealDisplay = Ui("Banner", deal.transform, typeof(Image));
            deal.timerText = Label("Timer", deal.SpecialDealDisplay.transform, "");
            deal.TimerScript = deal.timerText.gameObject.AddComponent<ChestTimer>();

            var video = Ui("FreeGems", screen.transform, typeof(Image), typeof(Button), typeof(WatchVideoForGem));
            Label("Text", video.transform, "Free gems");
            Engine.Wire(video.GetComponent<Button>().onClick, video.GetComponent<WatchVideoForGem>(), "WatchVideoAd");
        }

        /// <summary>A store tile: label, amount, cost (in-game or money), currency icon, item icon, ads ticket, deal info; it greys with the "store" button group.</summary>
        static PurchaseItem TilePrefab()
        {
            return Engine.Prefab(() =>
            {
                var go = Ui("PurchaseItem", null, typeof(Image), typeof(Button), typeof(ImageMaterialHelper), typeof(ButtonGroup), typeof(PurchaseItem));
                go.GetComponent<ButtonGroup>().groupId = "store";
                var item = go.GetComponent<PurchaseItem>();
                item.myButton = go.GetComponent<Button>();
                item.textLabel = Label("Label", go.transform, "");
                item.textBuyAmount = Label("Amount", go.transform, "");
                item.costInGameLabel = Ui("CostInGame", go.transform);
                item.textCostInGame = Label("TextMoneyCostAmount", item.costInGameLabel.transform, "");
                item.costImage = Ui("Currency", item.costInGameLabel.transform, typeof(Image)).GetComponent<Image>();
                item.costMoneyLabel = Ui("CostMoney", go.transform);
                item.textCostMoney = Label("Price", item.costMoneyLabel.transform, "");
                item.adTicket = Ui("AdTicket", go.transform, typeof(Image)).GetComponent<Image>();
                item.adTicket.sprite = Art("ads_ticket");
                item.purchaseItemIcon = Ui("Icon", go.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                item.purchaseItemGrayscale = go.GetComponent<ImageMaterialHelper>();
                Set(item.purchaseItemGrayscale, "applyMaterial", new Material(null) { name = "Grayscale" });
                item.dealInfoContainer = Ui("DealInfo", go.transform);
                item.dealInfoText = Label("Text", item.dealInfoContainer.transform, "");
                return go;
            }).GetComponent<PurchaseItem>();
        }

        static void StoreIcons()
        {
            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "store";
            icons.iconResourceList = new List<IconResource.Item>();
            foreach (var id in new[] { "gold_pack_01", "gold_pack_02", "gold_pack_03", "gem_pack_01", "gem_pack_02", "ChestSilver", "ChestGold", "potion_damage", "potion_speed" })
            {
                icons.iconResourceList.Add(new IconResource.Item { type = id, name = id, image = Art(id), alternateSprite = Art(id) });
            }
            AddIcons(icons);
        }

        /// <summary>The store's popups: not enough gems (for gold and for potions) and the error (scene elements); try again, no ads, chest slots full (with gems or buying gems), content unavailable (modal prefabs).</summary>
        static void StorePopups(Transform canvas)
        {
            var notEnough = Ui("NotEnoughGems", canvas, typeof(UIElement), typeof(NotEnoughGems));
            notEnough.GetComponent<UIElement>().elementName = "Popup/NotEnoughGems";
            notEnough.GetComponent<UIElement>().startHidden = true;
            notEnough.GetComponent<UIElement>().disableWhenHidden = true;
            Label("Title", notEnough.transform, "Not enough gems");
            var gems = notEnough.GetComponent<NotEnoughGems>();
            gems.buyMoreGems = Wired("BuyMoreGems", notEnough.transform, gems, "onClickedBuyMoreGemsButton");
            gems.closeBuyMoreGemsPopUp = Button("Close", notEnough.transform, () => UIManager.HideUiElement("Popup/NotEnoughGems"));

            var error = Ui("PopupError", canvas, typeof(UIElement));
            error.GetComponent<UIElement>().elementName = "PopupError";
            error.GetComponent<UIElement>().startHidden = true;
            error.GetComponent<UIElement>().disableWhenHidden = true;
            Label("Title", error.transform, "Purchase failed");
            Button("Close", error.transform, () => UIManager.HideUiElement("PopupError"));

            var potionGems = Ui("PopupNotEnoughGems", canvas, typeof(UIElement));
            potionGems.GetComponent<UIElement>().elementName = "PopupNotEnoughGems";
            potionGems.GetComponent<UIElement>().startHidden = true;
            potionGems.GetComponent<UIElement>().disableWhenHidden = true;
            Label("Title", potionGems.transform, "Not enough gems");
            Button("Close", potionGems.transform, () => UIManager.HideUiElement("PopupNotEnoughGems"));

            RegisterPopup("NotificationDisconnectTryAgain", (body, observer) =>
            {
                Label("Title", body.transform, "Something went wrong. Please try again.");
                Wired("Close", body.transform, observer, "BackClose");
            });

            RegisterPopup("PopupNoAdsAvailable", (body, observer) =>
            {
                var popup = body.GetComponent<PopupNoAdsAvailable>();
                popup.popupObserver = observer;
                popup.adText = Label("Text", body.transform, "");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(PopupNoAdsAvailable));

            RegisterPopup("PopupContentUnavailable", (body, observer) =>
            {
                var popup = body.GetComponent<OfferNotAvailable>();
                popup.popupObserver = observer;
                Label("Title", body.transform, "This offer is no longer available");
                Wired("ShowOffers", body.transform, popup, "ShowTapjoyPlacement");
            }, typeof(OfferNotAvailable));

            RegisterPopup("PopupChestSlotsFull", (body, observer) =>
            {
                var popup = body.GetComponent<PopupChestSlotsFull>();
                var purchase = body.GetComponent<PurchaseHandlerChest>();
                purchase.request.eventShortCode = "store_purchase_item";
                purchase.purchaseAttributeName = "item_id";
                Set(popup, "popupObserver", observer);
                Set(popup, "ItemImage", Ui("Chest", body.transform, typeof(Image)).GetComponent<Image>());
                Set(popup, "desc", Label("Desc", body.transform, "Your chest slots are full"));
                Set(popup, "chestImages", new[] { Art("ChestSilver"), Art("ChestGold") });
                var open = Ui("OpenWithGems", body.transform, typeof(Image), typeof(Button), typeof(OpenWithGems)).GetComponent<OpenWithGems>();
                Set(open, "priceText", Label("Price", open.transform, ""));
                Engine.Wire(open.GetComponent<Button>().onClick, open, "OnClickedGemButton");
                Set(popup, "openWithGems", open);
                var discard = Wired("Discard", body.transform, popup, "Close");
                Set(popup, "discardButton", discard);
            }, typeof(PurchaseHandlerChest), typeof(PopupChestSlotsFull));

            RegisterPopup("PopupChestSlotsFullBuyGems", (body, observer) =>
            {
                var popup = body.GetComponent<PopupChestSlotsFullBuyGems>();
                Set(popup, "popupObserver", observer);
                Label("Title", body.transform, "Not enough gems");
                Set(popup, "priceText", Label("Price", body.transform, ""));
                Wired("BuyGems", body.transform, popup, "OnClickedBuyGems");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(PurchaseHandlerGems), typeof(PopupChestSlotsFullBuyGems));
        }
    }
}
