using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GA
{
	public class IAPPurchaser : MonoBehaviour, IStoreListener
	{
		public static IStoreController m_StoreController;
		private static IExtensionProvider m_StoreExtensionProvider;

		private Action initializedCallback;
		private StoreItemModel currentItem;
		private Action<StoreItemModel, string, string> purchaseCallback;

		public void InitializePurchasing(List<StoreItemModel> items, Action callback)
		{
			initializedCallback = callback;

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (StoreItemModel item in items)
			{
				builder.AddProduct(item.id, ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public void BuyProductID(StoreItemModel item, Action<StoreItemModel, string, string> callback)
		{
			currentItem = item;
			purchaseCallback = callback;

			if (m_StoreController == null)
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
				callback(item, "NOT_INITIALIZED", null);
				return;
			}

			Product product = m_StoreController.products.WithID(item.id);
			if (product == null || !product.availableToPurchase)
			{
				Debug.Log("BuyProductID FAIL. Product not found or not available: " + item.id);
				callback(item, "PRODUCT_NOT_AVAILABLE", null);
				return;
			}

			Debug.Log("Purchasing product asychronously: " + product.definition.id);
			m_StoreController.InitiatePurchase(product);
		}

		public void Consume(string itemId)
		{
			Product product = m_StoreController.products.WithID(itemId);
			if (product != null)
			{
				m_StoreController.ConfirmPendingPurchase(product);
			}
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("OnInitialized: PASS");
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
			if (initializedCallback != null)
				initializedCallback();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id);
			if (purchaseCallback != null)
				purchaseCallback(currentItem, "SUCCESS", args.purchasedProduct.receipt);
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log("OnPurchaseFailed: FAIL. Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
			if (purchaseCallback != null)
				purchaseCallback(currentItem, failureReason.ToString(), null);
		}
	}
}
