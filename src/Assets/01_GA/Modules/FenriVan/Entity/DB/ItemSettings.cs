/*
 * Serializable list of Item entries, with a deep copy into this instance.
 */
using UnityEngine;


namespace GA.Db
{
    [System.Serializable]
    public class ItemSettings
    {
        //Searchable list 
        public Item[] itemList;       
 
        public void Clone(ItemSettings source)
        {
            // When the source list is null, the method returns and this instance's own list is
            // left unchanged.
            if(source.itemList == null){
                return;
            }

            itemList = new Item[source.itemList.Length];

            for (int i = 0; i < source.itemList.Length; i++)
            {
                // Each slot gets a new Item, so the copy shares no Item objects with the source.
                itemList[i] = new Item();
                itemList[i].Clone(source.itemList[i]);  
            }
        }
    }
}
