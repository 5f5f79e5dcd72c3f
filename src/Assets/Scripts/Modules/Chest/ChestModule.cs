/*
 * Keeps the client's chest lists in a static dictionary keyed by group name and refreshes it from
 * two notification events. Each event carries a JSON string that is mapped to ChestUpdateModel.
 * CHESTGROUP_UPDATE stores its chests under "battleChest"; UPDATE_FREE_CHESTS stores them under
 * "fanMail" and also moves lastFreeChestTimeUTC. After each store, the matching static callback,
 * if set, tells listeners to reread the data.
 */
using System;
using System.Collections.Generic;
using GA;
using LitJson;
using UnityEngine;

namespace GA.Modules.Chest
{
	public class ChestModule : MonoBase
	{
		[Serializable]
		public class ChestUpdateModel
		{
			public long lastFreeChestTimeUTC;
			
			public string chestGroup;
			
			public List<BattleChestItem> chests;
		}
		/// <summary>
		/// Static, so every ChestModule instance and any reader share one set of lists. A group is
		/// absent until its first event arrives.
		/// </summary>
		public static Dictionary<string, List<BattleChestItem>> chestGroups = new Dictionary<string, List<BattleChestItem>>();
		
		public static Action freeChestUpdate = null;
		public static Action chestgroupUpdate = null;
		
		public static long lastFreeChestTimeUTC;
		
		
		
		
		public ChestModule()
		{
		}
		
		protected override void Start(){
			Debug.Log("Created a new chestModule");
			AddListener("UPDATE_FREE_CHESTS",FreeChestUpdate);
			AddListener("CHESTGROUP_UPDATE",ChestGroupUpdate);
		}
		
		
		private void ChestGroupUpdate(EventInfo info)
		{
			string rawData = info.Get<string>(0);
			Debug.Log("chestgroup Update: " + rawData);

			ChestUpdateModel model = JsonMapper.ToObject<ChestUpdateModel>(rawData);
			SetChestGroup("battleChest", model.chests);
			if(chestgroupUpdate != null)
				chestgroupUpdate();
		}
		
		private void FreeChestUpdate(EventInfo info){
			
			string rawData = info.Get<string>(0);
			Debug.Log("FanMailChest Update: " + rawData);
			
			ChestUpdateModel model = JsonMapper.ToObject<ChestUpdateModel>(rawData);
			SetChestGroup("fanMail", model.chests);
			// Stores the received time plus 60000, so a received 1000 becomes 61000.
			lastFreeChestTimeUTC = model.lastFreeChestTimeUTC + 60 * 1000;
			if(freeChestUpdate != null)
				freeChestUpdate();
		}
		
		
		public List<BattleChestItem> GetChestGroup(string chestGroup){
			if(chestGroups.ContainsKey(chestGroup))
				return chestGroups[chestGroup];
			return null;
		}
		
		private void SetChestGroup(string chestGroup, List<BattleChestItem> chestList)
		{
			if(chestGroups.ContainsKey(chestGroup))
				chestGroups[chestGroup] = chestList;
			else
				chestGroups.Add(chestGroup, chestList);
			Debug.Log("ChestModule Deserialize data test " + JsonMapper.ToJson(chestGroups));
		}
	}
}
