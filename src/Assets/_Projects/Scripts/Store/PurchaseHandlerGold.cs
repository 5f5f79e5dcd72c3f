/*
 * Buys an item priced in an in-game currency through the inherited GameSparks request, which
 * carries the item id, a receipt of NA and the app identifier. A local balance check returns early
 * and shows the not-enough-gems popup. While the request is pending, the wait blocker is shown and
 * the store button group is disabled. The reply handler maps the server status to currency updates
 * or popups, then hides the blocker and re-enables the group.
 */
using DG.Tweening;
using DoozyUI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Core.Library;
using GA.Modules.Store;
using GameSparks.Api.Responses;
using UnityEngine;

namespace GA {
    public class PurchaseHandlerGold : APurchaseHandler {
        public override void Purchase(StoreItemModel item, PurchaseCallback callback = null)
        {
            int curGold = PlayerCloud.GetCurrency(item.currency_type);
            // Compared in the item's own currency, so holding 40 against a cost of 50 stops here
            // without sending a request.
            if(curGold < item.cost) {
                UIManager.ShowUiElement("Popup/NotEnoughGems");
                Notification.Post("BUTTON_GROUP_ENABLE","store");
                return;
            }
            request.request.SetEventAttribute(
                purchaseAttributeName, item.id);
            request.request.SetEventAttribute("receipt", "NA");
            request.request.SetEventAttribute("appid", Application.identifier);

            GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(true);
            UIAnimator.PlaySound("SFX_Currency_Gems",UIManager.isSoundOn);
            Notification.Post("BUTTON_GROUP_DISABLE","store");

            request.Send(response => {
                string status = response.ScriptData.GetString("status");
                status = status.ToUpper();
                // result is parsed before the status is checked, so this line runs for every
                // status.
                PurchaseReturnModel resultData = JsonUtility.FromJson<PurchaseReturnModel>(response.ScriptData.GetGSData("result").JSON);
                switch(status) {
                case "SUCCESS":
                    UIAnimator.PlaySound("SFX_Currency_Coins",UIManager.isSoundOn);
                    // On success, currency_balance is posted as the gem value and purchased_value
                    // as the gold value.
                    Notification.Post("CURRENCY_CHANGE", new CurrencyItem(CurrencyType.Gems, resultData.currency_balance));
                    Notification.Post("CURRENCY_CHANGE", new CurrencyItem(CurrencyType.Gold, resultData.purchased_value));
                    Notification.Post("STORE_PURCHASE_ITEM", item, "bought");
                    break;
                case "NOT_ENOUGH_GEMS":
                    Debug.Log("Showing popup not enough gems from due to server saying not enough");
                    UIManager.ShowUiElement("Popup/NotEnoughGems");
                    break;
                case "ITEM_NOT_AVAILABLE":
                    UIManager.ShowUiElement("PopupError");
                    break;
                case "FAILED_PURCHASE":
                    UIManager.ShowUiElement("PopupError");
                    break;
                // Unknown statuses change nothing, but still fall through to unblocking the UI.
                default:
                    break;
                }
                GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(false);
                Notification.Post("BUTTON_GROUP_ENABLE","store");
            });
        }
    }

}
