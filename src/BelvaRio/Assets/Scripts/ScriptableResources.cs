/*
 * Lookup tables of sprite items kept as ScriptableObject assets: purchase entries found by type,
 * icon entries found by type with a fallback to name, and a singleton that searches several icon
 * assets, preferring those with a given package ID. Lookups return the first match, or null when
 * there is none.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class IAPResource : ScriptableObject
    {
        [System.Serializable]
        public class Item : InfoItem
        {
            public string type;
        }

        [SerializeField]
        public List<Item> iapPurchaseList;

        /// <summary>
        /// Returns the first item whose type equals the argument, or null.
        /// </summary>
        public Item Get(string type)
        {
            return iapPurchaseList.Find(x => x.type.Equals(type));
        }

    }

    public class IconResource : ScriptableObject
    {
        [System.Serializable]
        public class Item : InfoItem
        {
            public string type;
            public Sprite alternateSprite;

            public Sprite buttonSprite;
        }

        [SerializeField]
        public string packageID;

        [SerializeField]
        public List<Item> iconResourceList;

        /// <summary>
        /// A type match wins; only when none exists is the same string tried as a name, so Get("x")
        /// also finds an item named x.
        /// </summary>
        public Item Get(string type)
        {
            Item item = iconResourceList.Find(x => x.type.Equals(type));
            if (item == null) {
                item = GetByName(type);
            }

            return item;
        }

        public Item GetByName(string name)
        {
            return iconResourceList.Find(x => x.name.Equals(name));
        }

        /// <summary>
        /// Reverse lookup from name to type; returns null when no item has that name.
        /// </summary>
        public string GetTypeFromName(string name)
        {
            Item item = iconResourceList.Find(x => x.name.Equals(name));

            if (item is object)
            {
                return item.type;
            }

            return null;
        }
    }

    public class IconResourceContainer : MonoSingleton<IconResourceContainer>
    {
        public IconResource[] resources;

        /// <summary>
        /// Runs in two passes. With a non-empty packageID, the first pass searches only assets
        /// carrying that ID, and by type only. The second pass searches every asset in array order,
        /// checking type and then name within each asset. Example: an item named x but typed y in
        /// the matching package is missed by the first pass and found by name in the second, unless
        /// an earlier asset has an item typed or named x.
        /// </summary>
        public IconResource.Item GetItem(string type, string packageID = null)
        {
            if (!string.IsNullOrEmpty(packageID))
            {
                for (int i = 0; i < resources.Length; i++)
                {
                    if (!packageID.Equals(resources[i].packageID)) continue;
                    IconResource.Item packageItem = resources[i].iconResourceList.Find(x => x.type.Equals(type));
                    if (packageItem != null) return packageItem;
                }
            }

            for (int i = 0; i < resources.Length; i++)
            {
                IconResource.Item item = resources[i].iconResourceList.Find(x => x.type.Equals(type));

                if (item == null)
                {
                    item = resources[i].iconResourceList.Find(x => x.name.Equals(type));
                }

				if (item != null)
                {
                    return item;
                }
            }

            Debug.LogWarning("Icon Resource not found " + type);

            return null;
        }
    }
}
