/*
 * Buys potion chests with an in-game currency or an ad ticket through the inherited GameSparks
 * request, then shows the chest rewards the server returns. The request carries the item id, a
 * receipt of NA and the app id. NET_WAIT and the store button group are switched on and off around
 * it. On success, the spent currency is updated, purchase and chest events are posted, and the
 * rewards list is converted for the chest-unlock popup. Other statuses show a notification.
 */
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Core.Library;
using GA.Modules.Store;
using GameSparks.Api.Responses;
using UnityEngine;
using GA.UI;

namespace GA {
    public class PurchaseHandlerPotion : APurchaseHandler {

        public override void Purchase(StoreItemModel item, PurchaseCallback callback = null)
        {
            int curGold = PlayerCloud.GetCurrency(item.currency_type);

            Debug.Log("Doing purchase for potion ");
            // AdsTicket items count as a balance of 1, so they pass only when the cost is 0 or 1.
            // Other types use the player's stored amount.
            switch(item.currency_type) {
                case "AdsTicket" :
                    curGold = 1;
                    break;
                default :
                    curGold = PlayerCloud.GetCurrency(item.currency_type);
                    break;
            }
            if(curGold < item.cost) {
                // This early return does not touch NET_WAIT or the button group, so the store
                // stays enabled.
                UIManager.ShowUiElement("PopupNotEnoughGems");
                return;
            }
            Notification.Post("BUTTON_GROUP_DISABLE", "store");
            request.request.SetEventAttribute(
                purchaseAttributeName, item.id);
            request.request.SetEventAttribute("receipt", "NA");
            request.request.SetEventAttribute("appid", Application.identifier);
            Notification.Post("NET_WAIT", true);
            UIAnimator.PlaySound("SFX_Currency_Gems",UIManager.isSoundOn);

            request.Send(response => {
                string status = response.ScriptData.GetString("status");
                status = status.ToUpper();
                PurchaseReturnModel resultData = JsonUtility.FromJson<PurchaseReturnModel>(response.ScriptData.GetGSData("result").JSON);
                switch(status.ToUpper()) {
                case "SUCCESS":
                    // Enum.Parse throws here if currency_type is not a CurrencyType name.
                    CurrencyType currencyType = (CurrencyType) System.Enum.Parse(typeof(CurrencyType), item.currency_type);
                    if (currencyType == CurrencyType.AdsTicket) {
                        // Ad-ticket purchases post a ticket count of zero; other currencies post
                        // the server's currency_balance.
                        Notification.Post("CURRENCY_CHANGE", new CurrencyItem(currencyType, 0));
                        Debug.Log("bought potion: Adtikcet");
                        Notification.Post("chest_capture", "bought", "potion_by_ad");
                    } else {
                        int value = PlayerCloud.GetCurrency(currencyType);
                        Notification.Post("chest_capture", "bought", "potion_by_gems");
                        Notification.Post("CURRENCY_CHANGE", new CurrencyItem(currencyType, resultData.currency_balance));
                    }
                    Notification.Post("STORE_PURCHASE_ITEM", item, "bought");
                    // The server's rewards are converted once and used for both the popup and the
                    // CHEST_CLAIM event.
                    List<GSData> rewardsItemList = response.ScriptData.GetGSDataList("rewards");
                    List<PopupChestUnlock.ChestRewardItem> itemList = PopupChestUnlock.ConvertGSListtoChestList(rewardsItemList);

                    // The potion type for the chest events comes from the icon resource registered
                    // under the item's image name.
                    IconResource.Item potionItem = IconResourceContainer.Get.GetItem(item.image, null);
                    string potionType = potionItem.type;
                    Notification.Post("CHEST_EARNED", potionType, "shop");
                    Debug.Log("bought item: "  + potionType);

                    DoozyHelper.Get.ShowModalWindow("PopupChestUnlock", new PopupChestUnlock.UnlockBundle(item.image, itemList));
                    Notification.Post("CHEST_CLAIM", potionType, itemList.ToArray(), "shop");

                    break;
                case "NOT_ENOUGH_GOLD":
                    DoozyHelper.Get.ShowNotification("PopupNotEnoughGold", -1);
                    break;
                case "ITEM_NOT_AVAILABLE":
                    DoozyHelper.Get.ShowNotification("NotificationDisconnectTryAgain", -1);
                    break;
                case "FAILED_PURCHASE":
                    DoozyHelper.Get.ShowNotification("NotificationDisconnectTryAgain", -1);
                    break;
                }
                
                // Reached for every status, including those that have no case.
                Notification.Post("NET_WAIT", false);
                Notification.Post("BUTTON_GROUP_ENABLE", "store");
            });
        }
    }

}
