using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using LitJson;
using GameSparks.Api.Requests;
using GA;

namespace GA.Modules.Store
{
	[RequireComponent(typeof(IAPPurchaser))]
	public class StoreModule : MonoBase {
		public const string EVENT_STOREUPDATE = "storeupdate";
		public static IAPPurchaser iapPurchaser = null;

		private static string jsonData = null;
	 	private static StoreGroupModel data = null;
		public static System.Action<StoreGroupModel> updateCallback = null;


		protected override void Start()
		{
			base.Start();
			// Store payloads arrive as events. StoreUpdate stores the JSON and applies it straight
			// away.
			AddListener("data_update_store", StoreUpdate);

			iapPurchaser = GetComponent<IAPPurchaser>();
		}

		public static StoreGroupModel GetStoreData()
		{
			return data;
		}


	    //when a new scene is loaded, this is called.
	    void OnLevelWasLoaded(int level)
	    {
	    	//this script is on the storefront page. it needs a level load so it can update if there is a new update waiting.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MainMenu")
	    		return;
	    	
	        //check if we have store data coming
	        if(jsonData != null)
				UpdateData();
	        else if(updateCallback != null && data != null)
	        	updateCallback(data);
    	}

		public static IAPPurchaser GetIAPPurchaser()
		{
			return iapPurchaser;
		}

	    public static UnityEngine.Purchasing.Product GetStoreProductIAP(string itemId)
	    {
			return IAPPurchaser.m_StoreController.products.WithID(itemId);
	    }

		public static List<StoreItemModel> GetStoreItemsByCategory(string category)
		{
			// Null before any listing has been parsed. An empty list when no item is in that
			// category.
			if(data == null)
				return null;

			List<StoreItemModel> items = new List<StoreItemModel>();
			for (int i = 0; i < data.items.Count; i++) 
			{
				if(data.items[i].category == category)
					items.Add(data.items[i]);
			}
			return items;
		}

		public static StoreItemModel GetStoreItemById(string ItemName)
		{
            if(data == null)
				return null;

            // Null when no item has that id.
            StoreItemModel sm = data.items.Find(x => x.id.Equals(ItemName));
            return sm;
		}

		private void UpdateData()
		{
			// Replaces the shared listing. updateCallback fires only after the purchaser finishes
			// initializing with the cash items.
			data = JsonMapper.ToObject<StoreGroupModel>(jsonData);

			List<StoreItemModel> items = data.items;
			// Only items priced in Cash with a cost above zero go to the IAP purchaser.
			List<StoreItemModel> CashItems = items.FindAll(x => x.currency_type == CurrencyType.Cash.ToString() && x.cost > 0 );

			iapPurchaser.InitializePurchasing(CashItems, () => {
				if(updateCallback != null)
					updateCallback(data);
			});
			// Schedules the next listing request from this listing's next_update.
			StartCoroutine(NextUpdate());
		}

		IEnumerator NextUpdate()
		{
			var storeGroup = GetStoreData();
			yield return null; //wait to prevent any potential gsresponse hang
			float waitTime = Prirofen.Tools.Gamesparks.NetTime.NextTimeSeconds(storeGroup.next_update);
			if (waitTime < 0)
			{
				waitTime = 60; //client is running in the past (damn)
			}
			yield return new WaitForSeconds(waitTime);
			GameSparksGetStoreListing();
		}

		public static void ReloadStore()
		{
			new LogEventRequest_store_retrieve_listing()
				.SetDurable(true)
				.Set_store_type("basic")
				.Send((response) => 
					UpdateStoreData(response)
				);
		}

		/// <summary>
		/// Sends the same request as ReloadStore, but from the instance, so NextUpdate can call it.
		/// </summary>
		public void GameSparksGetStoreListing()
		{ 
			new LogEventRequest_store_retrieve_listing()
				.SetDurable(true)
				.Set_store_type("basic")
				.Send((response) => 
					UpdateStoreData(response)
			);
		}

		static void UpdateStoreData(LogEventResponse response) {
			
			MetaCloud.UpdateChestTier();
		}

		void StoreUpdate(EventInfo info)
		{
			// This must be stored before the call below, which parses it. The level argument is
			// ignored there, and only the MainMenu scene applies the data.
			jsonData = info.Get<string>(0);
			OnLevelWasLoaded(0); ////do it now, as we may be on the store page,and the chests wont update until we move backand forwards
		}
	}
}
