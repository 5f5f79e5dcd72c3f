/*
 * Forwards a store category button click to the scene's StoreMenu, found once on Start, so that it
 * scrolls to that category; with no StoreMenu it does nothing.
 */
using UnityEngine;

namespace GA
{
    public class SetStoreCategoryPosition : MonoBehaviour
    {

        StoreMenu storeMenu;

        // Use this for initialization
        void Start()
        {
            storeMenu = FindObjectOfType<StoreMenu>();
        }

        public void OnCliked(string category)
        {
            if (storeMenu)
            {
                storeMenu.SetScrollPositionToCategory(category);
            }
        }
    }
}
