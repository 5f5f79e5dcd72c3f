/*
 * Buys a special-deal product with real money through the shared IAPPurchaser, then has the
 * GameSparks backend check the store receipt before the rewards are granted. Purchase starts the
 * store flow, and RecievedIAPResponse receives the store's status. On success it forwards the
 * receipt to the Google Play validation request, logs analytics and tracks the sale with Tapjoy;
 * on failure it shows the error popup. PurchaseResponse handles the server reply: it hides the
 * wait blocker, shows the rewards popup, broadcasts the purchase and version notifications, and
 * consumes the product last. currentItem and currentReciept hold the latest purchase for the
 * response handlers.
 */
using System;
using DG.Tweening;
using DoozyUI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Core.Library;
using GA.Modules.Store;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.Purchasing;
using GA.UI;

namespace GA {
    public class PurchaseHandlerDeals : APurchaseHandler {
        /// <summary>
        /// Fetched from StoreModule in Init, and fetched again in Purchase and PurchaseResponse if
        /// it is still null.
        /// </summary>
        public IAPPurchaser iapPurchaser;
        /// <summary>
        /// Item and raw receipt of the latest successful store purchase. ConfirmGSPurchase sets
        /// them, and PurchaseResponse and ConfirmIOSPurchase read them.
        /// </summary>
        private StoreItemModel currentItem;
        private string currentReciept;

        #region GoogleReceiptClasses
            /// <summary>
            /// Shape of the Payload JSON inside a Google receipt. json is the signed purchase data
            /// and signature is its signature; both go to GooglePlayBuyGoodsRequest.
            /// </summary>
            private class GoogleUnityIAPPayload {
                public string json = string.Empty;
                public string signature = string.Empty;
            }
            /// <summary>
            /// Outer Unity IAP receipt. Its Payload string is parsed a second time into
            /// GoogleUnityIAPPayload.
            /// </summary>
            private class GoogleUnityIAPReceipt {
                public string Store = string.Empty;
                public string TransactionID = string.Empty;
                public string Payload = string.Empty;
            }
        #endregion

        public override int Init(PurchaseItem[] items)
        {
            iapPurchaser = StoreModule.GetIAPPurchaser();
            return base.Init(items);
        }

        public override void Purchase(StoreItemModel item, PurchaseCallback callback = null)
        {
            // The purchaser is fetched again before use in case Init has not run or returned null.
            if(iapPurchaser == null) iapPurchaser = StoreModule.GetIAPPurchaser();
            iapPurchaser.BuyProductID(item,RecievedIAPResponse);
        }

        private void RecievedIAPResponse(StoreItemModel item, string status, string reciept)
        {
            // Exact, case-sensitive match, so any other status takes the failure branch.
            if(status.Equals("SUCCESS")) {

                // Server validation is started first; the analytics and Tapjoy calls after it do
                // not wait for the server's reply.
                ConfirmGSPurchase(item, reciept);
                new AnalyticsRequest()
                  .SetKey("specialdeal_purchase")
                  .SetData(
                  new GSRequestData()
                  .AddString("productId", item.id)
                  .AddString("stage", "iap-success")
                  ).Send((response) => { });
                Trace.Instance.Log(traceType.kInformation, "specialdeal",
                    "Purchase success " + item.id);
                Trace.Instance.SendLog();
                // Tapjoy gets its price and currency code from the store product's metadata for
                // the same id.
                var product = StoreModule.GetStoreProductIAP(item.id);
                TapjoyUnity.Tapjoy.TrackPurchase(item.id, product.metadata.isoCurrencyCode, (double)product.metadata.localizedPrice,null);
            } else {
                Debug.Log("Purchase result failed " + status);
                UIManager.ShowUiElement("PopupError");
                new AnalyticsRequest()
                  .SetKey("specialdeal_purchase")
                  .SetData(
                  new GSRequestData()
                  .AddString("productId", item.id)
                  .AddString("stage", "iap-failed")
                  ).Send((response) => { });
                Trace.Instance.Log(traceType.kInformation, "specialdeal",
                    "Purchase failed " + item.id);
                Trace.Instance.SendLog();
            }
        }

        /// <summary>
        /// Sends the receipt for Google Play validation, then stores the item and receipt for
        /// PurchaseResponse to read.
        /// </summary>
        private void ConfirmGSPurchase(StoreItemModel item, string receipt)
        {
            ConfirmGooglePurchase(item, receipt);
            currentItem = item;
            currentReciept = receipt;
        }

        /// <summary>
        /// App Store validation path. It sends the receipt's Payload to IOSBuyGoodsRequest with
        /// sandbox mode on, posts NET_WAIT and reports a verified-IAP analytics event with the
        /// stored item and receipt.
        /// </summary>
        private void ConfirmIOSPurchase(StoreItemModel item, string receipt)
        {
            GoogleUnityIAPReceipt iapReceipt = JsonUtility.FromJson<GoogleUnityIAPReceipt>(receipt);
            if(iapReceipt == null) return;
            bool sandBox = true;
            Notification.Post("NET_WAIT",true);
            MonoSingleton<UnityAnalyticsManager>.Get.UnityIAPVerifiedEvent(currentItem, currentReciept);

            new IOSBuyGoodsRequest()
                .SetDurable(true)
                .SetReceipt(iapReceipt.Payload)
                .SetSandbox(sandBox)
                .Send(PurchaseResponse);

        }

        /// <summary>
        /// Parses in two stages: first the Unity IAP receipt JSON, then its Payload string. The
        /// resulting json and signature are sent to GameSparks as a durable purchase.
        /// </summary>
        private void ConfirmGooglePurchase(StoreItemModel item, string receipt)
        {
            Debug.Log("Attempting to make Deal purchase");
            // An empty receipt sends nothing, so no server reply and no consume follow.
            if(string.IsNullOrEmpty(receipt)) return;
            GoogleUnityIAPReceipt iapReceipt = UnityEngine.JsonUtility.FromJson<GoogleUnityIAPReceipt>(receipt);
            GoogleUnityIAPPayload iapPayload = JsonUtility.FromJson<GoogleUnityIAPPayload>(iapReceipt.Payload);

            if(iapReceipt == null) return;
            string signedData = iapPayload.json;

            new GooglePlayBuyGoodsRequest()
                 .SetSignedData(signedData)
                 .SetSignature(iapPayload.signature)
                 .SetDurable(true)
                 .Send(PurchaseResponse);
        }

        /// <summary>
        /// Handles the replies from both validation requests. The wait blocker is hidden first so
        /// that it clears on every path, including errors and a failed status.
        /// </summary>
        private void PurchaseResponse(BuyVirtualGoodResponse response)
        {
            UIDoozyBlockerController.Get.PopupWaitShow(false);

            if(response.HasErrors) {
                Debug.Log("PurchaseHandlerDeals.PurchaseResponse: There was an error on server processing " +
                       response.Errors.JSON);
                return;
            }

            // A reply without errors still counts as failed unless ScriptData status is exactly
            // SUCCESS. In that case only the error popup is shown and the product is not consumed.
            if(!response.ScriptData.GetString("status").Equals("SUCCESS")) {
              
                UIManager.ShowUiElement("PopupError");
                return;
            }

            // The server's rewards string is passed as the chest-unlock popup's data.
            DoozyHelper.Get.ShowModalWindow("PopupChestUnlock", response.ScriptData.GetString("rewards"));
            Notification.Post("STORE_PURCHASE_DEAL", currentItem);

            Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
            Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));

            if (iapPurchaser == null) {
                iapPurchaser = StoreModule.GetIAPPurchaser();
            }
            // The product is consumed only after a successful validation and after the rewards are
            // shown.
            iapPurchaser.Consume(currentItem.id);
        }

        /// <summary>
        /// Posts a gem CURRENCY_CHANGE whose value is the given balance; the figure read from
        /// PlayerCloud is replaced before it is posted.
        /// </summary>
        private void CommitGemBalance(int balance)
        {
            int will = PlayerCloud.GetCurrency(CurrencyType.Gems);
            will = balance;
            UIAnimator.PlaySound("SFX_Currency_Gems",UIManager.isSoundOn);
            var item = new CurrencyItem();
            item.type = CurrencyType.Gems;
            item.value = will;
            Notification.Post("CURRENCY_CHANGE", item);
            UIManager.SendGameEvent("STORE_PURCHASE_GEMS");
        }
    }

}
