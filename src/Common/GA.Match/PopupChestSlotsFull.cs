/*
 * Popup shown when chest slots are full. On open it maps the chest name it receives, or the one
 * held by OverflowChestManager, to an overflow chest store item. It then shows the silver or gold
 * chest sprite and hands the item to the open-with-gems button. Clicking that button locks it and
 * buys the item through the chest purchase handler, and a SUCCESS status clears the manager's
 * stored id and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using GA.UI;
using GA.Modules.ChestUnlock;

namespace GA
{
    public class PopupChestSlotsFull : MonoBehaviour
    {
        /// <summary>
        /// These values index chestImages, so the array must hold the silver sprite first and the
        /// gold sprite second.
        /// </summary>
        private enum ChestImage
        {
            kSilver,
            kGold,
        }

        [SerializeField]	
        private PopupObserver popupObserver;
        [SerializeField]
        private OpenWithGems openWithGems;
        [SerializeField]
        private Image ItemImage;
        [SerializeField]
        private Button discardButton;
        [SerializeField]
        private Text desc;

        [SerializeField]
        private Sprite[] chestImages;

        private StoreItemModel item;

        private PurchaseHandlerChest purchaseHandler;
        private string itemID;

        private void Awake()
        {
            openWithGems.OnClickedOpenWithGemsButton += OnOpenWithGems;

            purchaseHandler = GetComponent<PurchaseHandlerChest>();
        }

        private void Start()
        {
            popupObserver.onOpenEvent = OnPopupOpen;
        }

        private void OnPopupOpen(object obj)
        {
            // A non-string argument falls back to the manager's id; for example "ChestGold"
            // becomes "overflow_chest_gold".
            itemID = GetStoreItemId(obj as string ?? OverflowChestManager.ItemId);

            item = GA.Modules.Store.StoreModule.GetStoreItemById(itemID);
            if (item == null)
            {
                Debug.LogError("Error: Overflow chest name");
            }

            CurrencyType type = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), item.currency_type);

            SetItemImage(itemID);
            SetItemToOpenWithGemsButton(item);
        }

        private void OnOpenWithGems()
        {
            // Locking the button stops a second click from starting another purchase while this
            // one is pending.
            openWithGems.SetEnable(false);
            purchaseHandler.Purchase(itemID, "overflow_chest", OverFlowChestPurchaseCallback);
        }

        private void SetItemImage(string id)
        {
            if (id.CompareTo("overflow_chest_silver") == 0)
            {
                ItemImage.sprite = chestImages[(int)ChestImage.kSilver];
            }
            else if (id.CompareTo("overflow_chest_gold") == 0)
            {
                ItemImage.sprite = chestImages[(int)ChestImage.kGold];
            }
        }

        private void SetItemToOpenWithGemsButton(StoreItemModel item)
        {
            openWithGems.SetItem(item);
        }


        /// <summary>
        /// Only the two known chest names map to store ids; any other name yields an empty string.
        /// </summary>
        private string GetStoreItemId(string id)
        {
            string retId = string.Empty;

            if (id.CompareTo("ChestSilver") == 0)
            {
                retId = "overflow_chest_silver";
            }
            else if (id.CompareTo("ChestGold") == 0)
            {
                retId = "overflow_chest_gold";
            }


            return retId;
        }

        /// <summary>
        /// Only an exact "SUCCESS" closes the popup; any other status leaves it open.
        /// </summary>
        private void OverFlowChestPurchaseCallback(string status)
        {
            if (status.CompareTo("SUCCESS") == 0)
            {
                Close();
            }
        }

        /// <summary>
        /// Clears the stored id so a later open without a string argument does not reuse this
        /// chest.
        /// </summary>
        public void Flush()
        {
            OverflowChestManager.ItemId = string.Empty;
        }

        public void Close()
        {
            Flush();
            popupObserver.element.Hide(false);
        }
    }
}
