using System.Collections.Generic;
using UnityEngine;

namespace GA {
    public class StoreManager : MonoBehaviour {

        public string category;
        public PurchaseItem itemPrefab;
        public Transform itemContainer;
        public string costFormat;
        public Color canPurchaseColour = Color.white;
        public Color canNotPurchaseColour = Color.red;

        private APurchaseHandler purchaseHandler;
        private List<PurchaseItem> purchaseItems = new List<PurchaseItem>();

        public int ItemCount {
            get { return purchaseItems.Count; }
        }

        public int Init(StoreGroupModel store) {
            foreach (PurchaseItem old in purchaseItems) {
                Destroy(old.gameObject);
            }
            purchaseItems.Clear();
            if (store == null) return 0;

            purchaseHandler = GetComponent<APurchaseHandler>();
            List<StoreItemModel> items = store.items.FindAll(x => x.category == category);
            for (int i = 0; i < items.Count; i++) {
                PurchaseItem purchaseItem = Instantiate(itemPrefab);
                purchaseItem.transform.SetParent(itemContainer);
                purchaseItem.gameObject.SetActive(true);
                purchaseItem.Init(items[i], this, i);
                purchaseItems.Add(purchaseItem);
            }
            return purchaseHandler.Init(purchaseItems.ToArray());
        }

        public void Purchase(int index) {
            purchaseHandler.Purchase(purchaseItems[index].myItem);
        }
    }

}
