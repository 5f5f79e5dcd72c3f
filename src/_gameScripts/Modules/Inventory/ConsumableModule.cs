/*
 * Tracks battle consumables and which one each mount has equipped. Item definitions load lazily
 * from MetaCloud's consumable table. Owned consumables sit in the battle_consumables inventory
 * container, which data_update_battle_consumable refreshes wholesale. Each mount's equipped item
 * sits in a container named after its Db.MountType. EquipBattleConsumable changes that container
 * at once and queues the change in loadoutData; CommitLoadout later sends the queue as a durable
 * battle_consumable_equip event and clears it on success.
 */
using UnityEngine;
using System;
using GameSparks.Api.Requests;
using GA.Notifications;
using Prirofen.Gamesparks;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GA;

using Prirofen.Gamesparks.Modules.Inventory;

namespace Prirofen.Gamesparks.Modules.Inventory
{
	public class ConsumableModule : MonoBase
	{
		public const string KEY_LOADOUT = "loadout";

		
		private static InventoryItem NO_BATTLE_CONSUMABLE_ITEM = new InventoryItem(0, "NONE", 0, 0, 0, null);	
		
		private static ConsumableBattleModel _model = null;
		/// <summary>
		/// Loaded from MetaCloud on first use, then cached in the static field.
		/// </summary>
		private static ConsumableBattleModel ItemTableModel {
			get {
				if (_model == null) {
					_model = GA.MetaCloud.getConsumableModel();
				}
				return _model;
			}
		}
		
		public static List<ConsumableBattleItem> ItemTable
		{
			get 
			{
				return ItemTableModel.data;
			}
		}

		struct ContainerHolder
		{
			public List<InventoryContainer> containers;
		}
		
		/// <summary>
		/// JsonUtility writes only serializable types with public or SerializeField fields. These
		/// structs define the JSON sent under the loadout key, one holder per mount.
		/// </summary>
		[Serializable]
		struct LoadoutHolder
		{
			[SerializeField]
			public int holderIndexId;
			[SerializeField]
			public int itemIndexId;
			[SerializeField]
			public string containerId;
		}
		
		[Serializable]
		struct LoadoutSet
		{
			[SerializeField]
			public List<LoadoutHolder> data;
		}	

		[SerializeField]
		static LoadoutSet loadoutData;

		protected override void Start ()
		{
			AddListener ("data_update_battle_consumable", ItemContainerUpdate);
		}

		public static ConsumableBattleItem GetInfoItem(string itemId)
		{
			// Returns null when no row has this itemId.
			return ItemTableModel.data.Find( x => x.itemId.Equals(itemId) );
		}
	
		public static ConsumableBattleItem GetInfoItem(int indexId)
		{
			ConsumableBattleItem item = ItemTableModel.data.Find( x => x.id == indexId );
			// Unlike the string lookup, a missing id yields a new default item, so callers never
			// receive null.
			if( item == null )
				item = new ConsumableBattleItem();
			return item;
		}

		public static InventoryItem GetEquipedBattleConsumable(int mountId)
		{
			string mountContainerId = ((GA.Db.MountType)mountId).ToString();
			// Reads this mount's entries from the container named after it.
			List<InventoryItem> mountItems = PlayerCloud.Inventory.GetItems( new string[1]{mountContainerId}, new int[1]{ 0 }, -1);
	
			List<InventoryItem> consumables = GetBattleConsumables();

			// A mount with no entry gets one. The container is created if needed and a placeholder
			// with index 0 is added, so the next call finds an entry.
			if(mountItems.Count == 0)
			{
				InventoryContainer mountContainer = PlayerCloud.Inventory.FindContainer(mountContainerId);
				if(mountContainer == null){
					mountContainer = new InventoryContainer();
					mountContainer.containerId = mountContainerId;
					mountContainer.containerGroup = "mounts";
					mountContainer.inventory = new List<InventoryItem>();
					PlayerCloud.Inventory.containers.Add(mountContainer);
				}

				InventoryItem noItem = new InventoryItem(0 , "NOTHING", 0,0,0,null);
				mountContainer.inventory.Add(noItem);
				mountItems.Add(noItem);
				
			}

			// Only the first mount entry is used, and it counts only if the player still holds
			// that consumable. Otherwise a fresh placeholder with index 0 is returned, so the
			// result is never null.
			InventoryItem nbcs = consumables.Find(x => x.IndexId == mountItems[0].IndexId);
			if(nbcs == null)
				nbcs = new InventoryItem (0, "NOTHING", 0, 0, 0, null);
			
			return nbcs;
		}

		public static List<InventoryItem> GetBattleConsumables()
		{
			return GA.PlayerCloud.Inventory.GetItems(new string[1]{"battle_consumables"}, new int[1]{ 0 }, -1);
		}

		public static InventoryItem GetBattleConsumableItem(int indexId)
		{
			InventoryContainer bcContainer = PlayerCloud.Inventory.FindContainer( "battle_consumables");
			InventoryItem item = null;

			if(bcContainer == null)
				return null;
			
			item = bcContainer.findItem(indexId);
			if( item != null)
				return item;

			return null;
		}

		public static void SetBattleConsumableAmount(int indexId, int amount)
		{
			InventoryItem item = GetBattleConsumableItem(indexId);
			
			if( item == null )
				return;
			
			// Changes the local count only; nothing is sent.
			item.Value = amount;
		}

		public static void CommitLoadout()
		{

			// Sends only the holders queued since the last successful commit.
			string loadout = JsonUtility.ToJson(ConsumableModule.loadoutData);

			new LogEventRequest ()
				.SetEventKey("battle_consumable_equip")
					.SetEventAttribute (ConsumableModule.KEY_LOADOUT, loadout)
					.SetDurable (true)
					.Send ( (response) => {

					Notification.Post("NET_WAIT", false);
					// The pending loadout is cleared only when ResponseVersionHandler runs this
					// callback.
					GSGANet.ResponseVersionHandler(response, delegate {
						//Update local memory data
						if( loadoutData.data != null && loadoutData.data.Count > 0 ) loadoutData.data.Clear();
						
						Debug.Log ("ConsumableModule: SUCCESS");
						
						
					});
				});
		}

		public static void EquipBattleConsumable(int mountIndexId, int battleConsumableId)
		{
			string mountContainerId = ((GA.Db.MountType)mountIndexId).ToString();
			InventoryContainer mountContainer = PlayerCloud.Inventory.FindContainer(mountContainerId);

			if (mountContainer == null) {
				mountContainer = new InventoryContainer();
				mountContainer.containerId = mountContainerId;
				mountContainer.containerGroup = "mounts";
				mountContainer.inventory = new List<InventoryItem>();
				PlayerCloud.Inventory.containers.Add (mountContainer);
			}

			// The mount's equip slot is its entry with InventoryType 0. It is added if absent;
			// otherwise it is overwritten in place.
			InventoryItem nbcs = mountContainer.inventory.Find(x => x.InventoryType == 0);			

			// An unknown id gives the default table item, and its itemId is stored as it is.
			ConsumableBattleItem infoItem = GetInfoItem (battleConsumableId);

			if(nbcs == null)
			{
				mountContainer.inventory.Add( new InventoryItem (battleConsumableId, infoItem.itemId, 0, 0 ,0, null));
			}
			else
			{
				nbcs.IndexId = battleConsumableId;
				nbcs.ItemId = infoItem.itemId;
			}			

			if(loadoutData.data == null){
				loadoutData.data = new List<LoadoutHolder>();
			}


			// The queue keeps one holder per mount. A new mount adds a holder and a repeat equip
			// replaces the item id, so only the last choice before a commit is sent.
			if(loadoutData.data.FindIndex(x => x.holderIndexId == mountIndexId) < 0){
				GA.Db.MountType mt = (GA.Db.MountType)System.Enum.ToObject(typeof(GA.Db.MountType), mountIndexId);				

				LoadoutHolder holder = new LoadoutHolder();
				holder.holderIndexId = mountIndexId;
				holder.itemIndexId = battleConsumableId;
				holder.containerId = mt.ToString();
				loadoutData.data.Add(holder);
			}else{				
				int holderIndex = loadoutData.data.FindIndex(x => x.holderIndexId == mountIndexId);
				// LoadoutHolder is a struct, so the copy is changed and then written back. Without
				// the write-back the list would stay unchanged.
				LoadoutHolder holder = loadoutData.data[holderIndex];

				holder.itemIndexId = battleConsumableId;
				loadoutData.data[holderIndex] = holder;
			}
		}


		private static void ItemContainerUpdate(EventInfo info)
		{
			string jsonItemCont = info.Get<string>(0);
			// The incoming container's items replace everything in the local battle_consumables
			// container; its id and group are not taken from the JSON.
			InventoryContainer container = JsonUtility.FromJson<InventoryContainer>(jsonItemCont);
			InventoryContainer itemContainer = PlayerCloud.Inventory.FindContainer("battle_consumables");

			// Created in the items group when the player has no such container yet.
			if(itemContainer == null){
				itemContainer = new InventoryContainer();
				itemContainer.containerId = "battle_consumables";
				itemContainer.containerGroup = "items";
				itemContainer.inventory = new List<InventoryItem>();
				PlayerCloud.Inventory.containers.Add(itemContainer);
			}
			
			itemContainer.inventory.Clear ();
			itemContainer.inventory.AddRange (container.inventory);
		}
	
	}
}
