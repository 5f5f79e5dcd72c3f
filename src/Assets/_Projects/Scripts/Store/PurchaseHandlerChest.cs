using DoozyUI;
using UnityEngine;

namespace GA {
    public class PurchaseHandlerChest : APurchaseHandler {

        public void Purchase(string itemId, string type, PurchaseCallback callback) {
            purchaseCallback = callback;
            request.request.SetEventAttribute(purchaseAttributeName, itemId);
            request.request.SetEventAttribute("store_type", type);
            request.request.SetEventAttribute("receipt", "NA");
            request.request.SetEventAttribute("appid", Application.identifier);

            GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(true);

            request.Send(response => {
                GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(false);
                string status = response.HasErrors ? "FAIL" : response.ScriptData.GetString("status").ToUpper();
                if (status == "SUCCESS") {
                    PurchaseReturnModel resultData = JsonUtility.FromJson<PurchaseReturnModel>(response.ScriptData.GetGSData("result").JSON);
                    UIAnimator.PlaySound("SFX_Currency_Gems", UIManager.isSoundOn);
                    Notification.Post("CURRENCY_CHANGE", new CurrencyItem(CurrencyType.Gems, resultData.currency_balance));
                } else {
                    UIManager.ShowUiElement("PopupError");
                }
                if (purchaseCallback != null) {
                    purchaseCallback(status);
                }
            });
        }
    }

}
