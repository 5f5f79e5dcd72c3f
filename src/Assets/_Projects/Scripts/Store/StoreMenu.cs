/*
 * Builds the store screen. On each store update it fills every StoreManager from a
 * StoreGroupModel, rebuilds the shelf and spacer objects under shelfContainer, and sizes the
 * scroll content to fit them. StoreUpdate is subscribed in Awake and removed in OnDestroy, and it
 * forwards each StoreGroupModel to PopulateStores. The stores array is also indexed by
 * StoreCategoryType to scroll to a category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GA;
using GA.Modules.Client;
using GA.Modules.Settings;
using GA.Modules.Store;
using GA.Modules.User;
using GameSparks.Api.Requests;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace GA
{
public class StoreMenu : MonoBase
{
	public string storeType;
	public GAGSLogEventRequest gsCallStoreListingEvent;
	public bool updateOnStart;
	public StoreManager[] stores;
	public float gemCategoryPosition;
	public ScrollRect scroll;
	
	public RectTransform shelfPrefab;
	public RectTransform shelfSpacerPrefab;
	public RectTransform shelfContainer;
	public int itemsPerShelf = 3;
	public int shelfHeightForCalcTotal = 540;
	public int spacerHeightForCalcTotal = 140;
	public int startContentScrollOffset = 70;
	
	private List<Vector2> categoryPosList;
	/// <summary>
	/// Holds every spacer and shelf spawned by the last PopulateStores; they are destroyed at the
	/// start of the next rebuild.
	/// </summary>
	private List<RectTransform> spawnedShelves = new List<RectTransform>();

	protected override void Awake()
	{
		base.Awake();
		StoreModule.updateCallback += StoreUpdate;
	}

	protected override void Start()
	{
		base.Start();
		MetaCloud.UpdateChestTier(null);
	}

	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(1.0f);

		StoreGroupModel storeGroup = StoreModule.GetStoreData();	//time, items, categories
		PopulateStores(storeGroup);
		StoreModule.updateCallback += StoreUpdate;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		StoreModule.updateCallback -= StoreUpdate;
	}

	private bool UpdateTimeHasOccured(StoreGroupModel storeGroup)
	{
		// next_update is compared as Windows file time (100-nanosecond ticks since 1601, UTC),
		// which is the unit that ToFileTimeUtc returns.
		return (storeGroup.next_update < System.DateTime.UtcNow.ToFileTimeUtc());
	}

	private void StoreUpdate(StoreGroupModel storeGroup)
	{
		Debug.Log("popuplating stores from callback");
		PopulateStores(storeGroup);
	}

	////gem category position should be vNP-ish 0.003
	public void SetPositionToCategory(string category)
	{
		scroll.verticalNormalizedPosition = gemCategoryPosition;
	}

	public void SetScrollPositionToCategory(StoreCategoryType type)
	{
		// The enum value is used as the array index, so the stores array must be ordered to match
		// StoreCategoryType.
		StoreManager storePart = stores[(int)type];
		// Moves the content by the store's anchored y, taken as a positive offset.
		float yCoord = Math.Abs(storePart.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
		scroll.content.anchoredPosition = new Vector2(0, yCoord);
	}
	
	public void SetScrollPositionToCategory(string category)
	{
		switch (category)
		{
			case "gold":  
				SetScrollPositionToCategory(StoreCategoryType.kGold);
				break;
			case "gem":  
				SetScrollPositionToCategory(StoreCategoryType.kGem );
				break;
			case "chest":  
				SetScrollPositionToCategory(StoreCategoryType.kChest );
				break;
		    case "potion":  
				SetScrollPositionToCategory(StoreCategoryType.kPotion );
				break;
			default:
				break;
		}
	}

	public void PopulateStores(StoreGroupModel store)
	{
		int totalScrollSize = 0;

        bool update = false;
    
        for (int i = 0; i < stores.Length; i++)
        {
            // Init returns how many items the store received. If any store gets none, a reload is
            // requested and the method returns, so the existing shelves are left untouched.
            int itemCount = stores[i].Init(store);

            if (itemCount < 1)
            {
                update = true;
            }
        }

		//reload the store when any store has no items
		if (update)
		{
			StoreModule.ReloadStore();
			return;
		}

		//remove previously created shelves
		for (int i = 0; i < spawnedShelves.Count; i++)
		{
			if (spawnedShelves[i] != null)
			{
				Destroy(spawnedShelves[i].gameObject);
			}
		}
		spawnedShelves.Clear();

		//create new shelves
		for (int i = stores.Length - 1; i >= 0; i-- )
		{			
			// Stores are laid out from last to first, and each one is preceded by a spacer.
			SpawnSpacer();
		
			// The number of shelves per store is rounded up: with itemsPerShelf 3, 7 items give
			// ceil(2.33) = 3 shelves, which adds 140 + 3 × 540 = 1760 to the height with the
			// default sizes.
			int numItems = Mathf.CeilToInt(stores[i].ItemCount / (float)itemsPerShelf);
			for (int k = 0; k < numItems; k++)
			{
				SpawnShelf();
			}
		
			totalScrollSize += (spacerHeightForCalcTotal + (numItems * shelfHeightForCalcTotal));
		}
		
		//extra spacer on the bottom of list
		SpawnSpacer();
		// The final spacer closes the list, so the height counts one spacer per store plus one
		// more.
		totalScrollSize += spacerHeightForCalcTotal;
		//kill templates
		shelfPrefab.gameObject.SetActive(false);
		// The templates are hidden after cloning. Each clone is activated in SpawnSpacer or
		// SpawnShelf, so hiding the templates does not affect the spawned copies.
		shelfSpacerPrefab.gameObject.SetActive(false);
		
		Vector3 size = shelfContainer.sizeDelta;
		// Keeps the content's current width and replaces only its height with the computed total.
		size.x = scroll.content.sizeDelta.x;
		size.y = totalScrollSize;
		scroll.content.sizeDelta = size;

		//for the edge of the first and last shelf top bottom
		Vector3 startPoint = scroll.content.anchoredPosition;
		// Shifts the content's current anchored y by startContentScrollOffset instead of setting
		// an absolute position.
		startPoint.y += startContentScrollOffset;
		scroll.content.anchoredPosition = startPoint;
	}
	
	//--------
	private void SpawnSpacer()
	{
		RectTransform spacer = Instantiate(shelfSpacerPrefab);
		spacer.SetParent(shelfContainer);
		spacer.localScale = Vector3.one;
		spacer.gameObject.SetActive(true);
		spawnedShelves.Add(spacer);
	}
	
	//--------
	private void SpawnShelf()
	{
		RectTransform shelf = Instantiate(shelfPrefab);
		shelf.SetParent(shelfContainer);
		shelf.localScale = Vector3.one;
		shelf.gameObject.SetActive(true);
		spawnedShelves.Add(shelf);
	}
}
}
