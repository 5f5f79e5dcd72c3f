/*
 * Serializable inventory data. Each item keeps its fields private and serialized behind
 * properties, and carries a list of holder records giving the holder, holder type and slot it is
 * equipped on. A container groups items under an ID and a group name, and looks them up by numeric
 * index or by string item ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Gamesparks.Modules.Inventory
{
    [System.Serializable]
    public class InventoryItemHolder
    {
        public int holder;
        public string holderType;
        public int slot;
    }

    [System.Serializable]
    public class InventoryItem
    {
        [SerializeField]
        private int indexId;

        [SerializeField]
        private string itemId;

        [SerializeField]
        private int invType;

        [SerializeField]
        private int value;

        [SerializeField]
        private int slotIndex;

        public List<InventoryItemHolder> equipedOn;

        /// <summary>
        /// equipedOn defaults to a new empty list, so an item built through this constructor never
        /// has a null holder list.
        /// </summary>
        public InventoryItem(int id, string itemId, int invType, int value = 0, int slotIndex = 0, List<InventoryItemHolder> equipedOn = null)
        {
            this.indexId = id;
            this.itemId = itemId;
            this.invType = invType;
            this.value = value;
            this.slotIndex = slotIndex;
            this.equipedOn = equipedOn == null ? new List<InventoryItemHolder>() : equipedOn;
        }

        public int IndexId {
            get { return indexId; } set { indexId = value; }
        }

        public string ItemId {
            get { return itemId; } set { itemId = value; }
        }

        /// <summary>
        /// Has no setter, so the inventory type can be set only through the constructor.
        /// </summary>
        public int InventoryType { get { return invType; } }

        public int Value { get { return value; } set { this.value = value; } }

        public int SlotIndex { get { return slotIndex; } set { slotIndex = value; } }
    }

    [System.Serializable]
    public class InventoryContainer
    {
        public string containerId;
        public string containerGroup;

        public List<InventoryItem> inventory;

        /// <summary>
        /// Both lookups return the first matching item, or null when nothing matches.
        /// </summary>
        public InventoryItem findItem(int indexId)
        {

            return inventory.Find(x => x.IndexId == indexId);
        }

        public InventoryItem findItem(string itemId)
        {

            return inventory.Find(x => x.ItemId.Equals(itemId));
        }
    }
}
