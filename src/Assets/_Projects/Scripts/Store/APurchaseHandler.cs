using UnityEngine;

namespace GA {
    public abstract class APurchaseHandler : MonoBehaviour {

        public GAGSLogEventRequest request;
        public string purchaseAttributeName;
        protected PurchaseCallback purchaseCallback;

        public virtual int Init(PurchaseItem[] items) {
            return items.Length;
        }

        public virtual void Purchase(StoreItemModel item, PurchaseCallback callback = null) {
            purchaseCallback = callback;
        }
    }

}
