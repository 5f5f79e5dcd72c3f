using System;
using System.Collections.Generic;

namespace GA
{
    /// <summary>
    /// Unity serializes by field name, so these snake_case names are the stored keys; renaming a
    /// field loses its value on load.
    /// </summary>
    [Serializable]
    public class StoreGroupModel
    {
        public string type;
        public long next_update;
        public List<StoreItemModel> items;
    }

    /// <summary>
    /// The same key rule applies here: each field name is the serialized key, and a rename drops
    /// that value.
    /// </summary>
    [Serializable]
    public class StoreItemModel
    {
        public string id;                   // item id
        public string category;
        public DateRangeModel date_range;
        public string currency_type;
        public float cost;                  // usd / gold / gems / consumable (item.id | qty)
        public string item_type;
        public string image;                // image id
        public float value;
        public string label;                // translate id / price formatter
        public string promo_label;          // translate id
        public string description;          // translate id
        public string use_action;           // replay / token / translate id
        public string other;                // name, ect
        public int shine;
        public int purchased;               // 0 = false, 1 = true

        public UnityEngine.GameObject spawnPoint;
        public int disableDropCountText;

    }
}
