/*
 * Holds a serialisable, versioned list of inventory containers and answers lookups over it:
 * containers by group, by id or by a set of ids, single items by container plus index or item id,
 * and filtered item lists across containers. Every lookup reads the shared containers list
 * directly; FindContainer and GetItems return null or an empty list when it is null, while
 * GetContainerGroup and FindContainers expect it to be set.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Prirofen.Gamesparks.Modules.Inventory
{
	[Serializable]
	public class InventoryModule
	{
		public const string CONTAINER_CONSUMABLE_BATTLE = "battle_consumables";
		public const string CONTAINERGROUP_MOUNTS = "mounts";
		public const string CONTAINERGROUP_ITEMS = "items";

		public int version;
		public List<InventoryContainer> containers;

		public List<InventoryContainer> GetContainerGroup(string groupName)
		{
			// Matching uses exact, case-sensitive string.Equals; an unknown group gives an empty
			// list, not null.
			return containers.FindAll(x => x.containerGroup.Equals(groupName));
		}

		public InventoryContainer FindContainer(string container)
		{
			if (containers == null) {
				return null;
			}

			return containers.Find (x => x.containerId.Equals (container));
		}


		public List<InventoryContainer> FindContainers(string[] filter)
		{
			return containers.FindAll (x => Array.IndexOf (filter, x.containerId) >= 0);
		}

		/// <summary>
		/// Logs an error and returns null whether the container or the item is missing, so callers
		/// need only one null check.
		/// </summary>
		private InventoryItem FindItem(string containerId, int indexId)
		{
			InventoryContainer container = FindContainer (containerId);
			if (container == null) {
				Debug.LogError ("Container not found " + containerId);
				return null;
			}
			InventoryItem item = container.findItem (indexId);
			if (item == null) {
				Debug.LogError ("Item not found " + indexId);
				return null;
			}
			return item;
		}

		private InventoryItem FindItem(string containerId, string itemId)
		{
			InventoryContainer container = FindContainer (containerId);
			if (container == null) {
				Debug.LogError ("Container not found " + containerId);
				return null;
			}
			InventoryItem item = container.findItem (itemId);
			if (item == null) {
				Debug.LogError ("Item not found " + itemId);
				return null;
			}
			return item;
		}

		/// <summary>
		/// Each filter is optional: a null container or type filter, or a holder of zero or less,
		/// lets everything through. For example, containerFilter {"battle_consumables"} with holder
		/// 3 returns only that container's items whose equipedOn list has an entry with holder 3.
		/// </summary>
		public List<InventoryItem> GetItems(string[] containerFilter = null, int[] invTypeFilter = null, int holder = -1)
		{
			List<InventoryItem> results = new List<InventoryItem> ();
			// Search all containers
			if (containers == null || containers.Count < 0) {
				return results;
			}
			foreach (InventoryContainer container in containers) {
				// Exclusively filter on container type
				if (containerFilter != null && Array.IndexOf (containerFilter, container.containerId) < 0) {
					continue;
				}
				// Filter by type
				List<InventoryItem> filteredItems = container.inventory.FindAll (x => 
					invTypeFilter == null || !(Array.IndexOf(invTypeFilter, x.InventoryType) < 0));
				// Filter by holder
				filteredItems = filteredItems.FindAll (item =>
					holder <= 0 ? true : item.equipedOn.FindIndex (x => x.holder == holder) >= 0);

				results.AddRange (filteredItems);
			}
			return results;
		}
	}
}
