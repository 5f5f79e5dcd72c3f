/*
 * Sells gem packs for real money. The purchase goes through IAPPurchaser, GameSparks checks the
 * Google Play receipt, and the gem balance returned by the server is then applied. Init writes
 * each item's localized store price into its labels. Purchase records the item and its id, starts
 * the store purchase and passes the callback to the base Purchase. The inherited purchaseCallback
 * is later called with the store status on failure, or with FAIL or SUCCESS once the server has
 * replied. PurchaseResponse reloads currentItem by id, checks the status, consumes the product,
 * posts the new balance and version info, and then invokes the callback.
 */
using DG.Tweening;
using DoozyUI;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Core.Library;
using GA.Modules.Store;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using GA.UI;

namespace GA {
    public class PurchaseHandlerGems : APurchaseHandler {

        public IAPPurchaser iapPurchaser;
        private StoreItemModel currentItem;
        private string currentReciept;
        /// <summary>
        /// Kept so that PurchaseResponse can look the item up again by id, and so that consumption
        /// can depend on it.
        /// </summary>
        public string currentItemId;

        #region GoogleReceiptClasses
        private class GoogleUnityIAPPayload {
            public string json = string.Empty;
            public string signature = string.Empty;
        }
        private class GoogleUnityIAPReceipt {
            public string Store = string.Empty;
            public string TransactionID = string.Empty;
            public string Payload = string.Empty;
        }
        #endregion

        /// <summary>
        /// Prices are written into the UI before base.Init runs.
        /// </summary>
        public override int Init(PurchaseItem[] items) {
            iapPurchaser = StoreModule.GetIAPPurchaser();

            InitItem(items);
            return base.Init(items);
        }

        public void InitItem(PurchaseItem[] items) {
            foreach(PurchaseItem pur in items) {
                UpdatePriceConext(pur);
            }
        }

        /// <summary>
        /// Both cost labels show the store's localized price string, or a translated placeholder
        /// when no product is found. The currency icon is hidden and every colour is set to white.
        /// The two purchase colours belong to the shared StoreManager, so this change affects all
        /// tiles that use it.
        /// </summary>
        private void UpdatePriceConext(PurchaseItem purchaseItem) {

            var product = StoreModule.GetStoreProductIAP(purchaseItem.myItem.id);
            if(product != null) {
                purchaseItem.textCostInGame.text = product.metadata.localizedPriceString;
                purchaseItem.textCostMoney.text = product.metadata.localizedPriceString;
            } else {
                purchaseItem.textCostInGame.text = LanguageTools.Translate("...");
                purchaseItem.textCostMoney.text = LanguageTools.Translate("...");
            }
            purchaseItem.costImage.gameObject.SetActive(false);
            purchaseItem.textCostInGame.color = Color.white;
            purchaseItem.storeManager.canNotPurchaseColour = Color.white;
            purchaseItem.storeManager.canPurchaseColour = Color.white;
        }

        /// <summary>
        /// currentItem and currentItemId are set before BuyProductID so that the store callback and
        /// the server reply can find them.
        /// </summary>
        public override void Purchase(StoreItemModel item, PurchaseCallback callback)
        {
            currentItem = item;
            currentItemId = item.id;
            iapPurchaser.BuyProductID(item,RecievedIAPResponse);
            base.Purchase(item, callback);
        }

        private void RecievedIAPResponse(StoreItemModel item, string status, string reciept)
        {
            // On success, only validation and Tapjoy tracking happen here, and the callback fires
            // later from PurchaseResponse. On failure, the callback gets the raw store status at
            // once.
            if(status.Equals("SUCCESS")) {
                ConfirmGSPurchase(item, reciept);
                var product = StoreModule.GetStoreProductIAP(item.id);
                TapjoyUnity.Tapjoy.TrackPurchase(item.id, product.metadata.isoCurrencyCode, (double)product.metadata.localizedPrice,null);
            } else {
                Debug.Log("Purchase result failed " + status);
                UIManager.ShowUiElement("PopupError");
                if (purchaseCallback != null)
                {
                    purchaseCallback(status);
                }
            }
        }

        private void ConfirmGSPurchase(StoreItemModel item, string receipt)
        {
            ConfirmGooglePurchase(item, receipt);
        }

        /// <summary>
        /// App Store validation with sandbox mode on. It posts NET_WAIT, and logs the verified-IAP
        /// analytics event after sending.
        /// </summary>
        private void ConfirmIOSPurchase(StoreItemModel item, string receipt)
        {
            GoogleUnityIAPReceipt iapReceipt = JsonUtility.FromJson<GoogleUnityIAPReceipt>(receipt);
            if(iapReceipt == null) return;
            bool sandBox = true;
            Notification.Post("NET_WAIT",true);

            new IOSBuyGoodsRequest()
                .SetDurable(true)
                .SetReceipt(iapReceipt.Payload)
                .SetSandbox(sandBox)
                .Send(PurchaseResponse);
            
            MonoSingleton<UnityAnalyticsManager>.Get.UnityIAPVerifiedEvent(currentItem, currentReciept);

        }

        /// <summary>
        /// Returns without sending a request when the receipt is empty or does not parse, so
        /// neither PurchaseResponse nor the callback runs on those paths.
        /// </summary>
        private void ConfirmGooglePurchase(StoreItemModel item, string receipt)
        {
            if(string.IsNullOrEmpty(receipt)) return;
            GoogleUnityIAPReceipt iapReceipt = UnityEngine.JsonUtility.FromJson<GoogleUnityIAPReceipt>(receipt);
            if(iapReceipt == null) {
                Debug.Log("Receipt is null");
                return;
            }
            GoogleUnityIAPPayload iapPayload = null;
            if(!string.IsNullOrEmpty(iapReceipt.Payload)) {
                iapPayload = UnityEngine.JsonUtility.FromJson<GoogleUnityIAPPayload>(iapReceipt.Payload);
            } 

            string signedData = iapPayload.json;
            
            new GooglePlayBuyGoodsRequest()
                 .SetSignedData(signedData)
                 .SetSignature(iapPayload.signature)
                 .SetDurable(true)
                 .Send(PurchaseResponse);
        }

        /// <summary>
        /// currentItem is fetched again from StoreModule by id, so the reply works with the
        /// catalogue's model for that id.
        /// </summary>
        private void PurchaseResponse(BuyVirtualGoodResponse response)
        {
            currentItem = StoreModule.GetStoreItemById(currentItemId);
            UIDoozyBlockerController.Get.PopupWaitShow(false);

            if(response.HasErrors) {
                Debug.Log("Real Cash purchase error " + response.Errors.JSON);
                return;
            }
            // The local balance is read before the server balance is applied, so the two can be
            // compared below.
            int old_balance = PlayerCloud.GetCurrency(CurrencyType.Gems);
            // gem_balance is treated as a total: it is compared with the local balance and posted
            // as the new gem value.
            int balance = response.ScriptData.GetInt("gem_balance").Value;
            string status = response.ScriptData.GetString("status");
            if(status != "SUCCESS") {
                Debug.Log("PurchaseHandlerGems.PurchaseResponse: Purchase Error has occured, check logs");
                DoozyHelper.Get.ShowModalWindow("PopupError", null);
                purchaseCallback("FAIL");
                return;
            } 

            if(iapPurchaser == null) {
                iapPurchaser = StoreModule.GetIAPPurchaser();
            }
            if(iapPurchaser != null) {
                // Consume needs both the reloaded item and its id; if either is missing, the
                // product stays unconsumed.
                if(currentItem != null && !string.IsNullOrEmpty(currentItemId)) {
                    iapPurchaser.Consume(currentItemId);
                }
            } else {
                Debug.Log("IapPurchaser is still null ");
            }

            CommitGemBalance(balance);
            // STORE_PURCHASE_GEMS is posted only when the total rose. For example, old 100 and
            // server 180 posts it, while 100 and 100 does not; CURRENCY_CHANGE is posted in both
            // cases.
            if(balance > old_balance) {
                Notification.Post("STORE_PURCHASE_GEMS",currentItem);
            }

            Debug.Log("Doing version posts");
            Notification.Post("GAMESPARKS_VERSION_META",response.ScriptData.GetString("meta_version"));
            Notification.Post("GAMESPARKS_VERSION_CLIENT",response.ScriptData.GetString("client_version"));

            if(purchaseCallback != null) {
                purchaseCallback("SUCCESS");
            }
        }

        /// <summary>
        /// Plays the gem sound, posts the server balance as the gem value and sends the
        /// STORE_PURCHASE_GEMS UI game event.
        /// </summary>
        private void CommitGemBalance(int balance)
        {
            Debug.Log("Purchase gem update");
            int will = PlayerCloud.GetCurrency(CurrencyType.Gems);
            will = balance;
            UIAnimator.PlaySound("SFX_Currency_Gems",UIManager.isSoundOn);
            Debug.Log("Currency change post ");
            var item = new CurrencyItem();
            item.type = CurrencyType.Gems;
            item.value = will;
            Notification.Post("CURRENCY_CHANGE", item);
            Debug.Log("Sending doozy event");
            UIManager.SendGameEvent("STORE_PURCHASE_GEMS");
        }
    }

}
