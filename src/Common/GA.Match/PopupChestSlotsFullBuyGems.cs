/*
 * Gem purchase popup for the full-chest-slots flow. At Start it gives the gems purchase handler
 * the store's IAP purchaser and shows the localized price of a fixed gem bundle. The buy button
 * purchases that same bundle: a SUCCESS status hides the popup, and any other status logs an
 * error.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using GA.UI;
using GA.Modules.Store;

namespace GA
{
	public class PopupChestSlotsFullBuyGems : MonoBehaviour
	{
		[SerializeField]	
		private PopupObserver popupObserver;
		[SerializeField]
		private Text priceText;

		private OpenWithGems openWithGemsObj;
		private PurchaseHandlerGems purchaseHandler;

		private void Awake()
		{
			purchaseHandler = GetComponent<PurchaseHandlerGems>();
		}

		private void Start()
		{
			popupObserver.onOpenEvent = OnPopupOpen;

			purchaseHandler.iapPurchaser = StoreModule.GetIAPPurchaser();

			Product prod = StoreModule.GetStoreProductIAP("ga_cashbundle_01");
			priceText.text = prod.metadata.localizedPriceString;
		}

		private void OnPopupOpen(object obj)
		{
			openWithGemsObj = obj as OpenWithGems;
		}


		public void OnClickedBuyGems()
		{
			StoreItemModel storeItem = StoreModule.GetStoreItemById("ga_cashbundle_01");
			purchaseHandler.Purchase(storeItem, OverFlowChestPurchaseCallback);	
		}

		private void OverFlowChestPurchaseCallback(string status)
		{
			if (status.CompareTo("SUCCESS") == 0)
			{
				popupObserver.element.Hide(false);
			}
			else
			{
				Debug.LogError("[PopupChestSlotsFullBuyGems] Failed to buy Gems");
			}
		}
	}
}
