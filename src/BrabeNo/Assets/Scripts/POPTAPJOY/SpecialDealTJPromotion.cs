/*
 * Shows a Tapjoy "SpecialDeal" placement and keeps a special-deal display and countdown in step
 * with the store's "tapjoy" category. Start subscribes to the static placement events, creates the
 * placement and requests its content. Init, run on enable, on start, after an unlock and after a
 * purchase, picks the first unpurchased deal and then shows or hides the display and sets up its
 * timers. A purchase request from the placement is logged to GameSparks, checked against the store
 * and then either bought through DealHandler or answered with an unavailable popup.
 */
using System.Collections;
using System.Collections.Generic;
using GA;
using GA.Modules.Store;
using GA.UI;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;


public class SpecialDealTJPromotion : MonoBehaviour {

	private TapjoyUnity.TJPlacement placement;
		
	public PurchaseHandlerDeals DealHandler;

	public GameObject SpecialDealDisplay;

	public ChestTimer TimerScript;
	public Text timerText;

	private string placementNameString = "SpecialDeal";
	private string categoryNameString = "tapjoy";
	private string starterPackEventString = "givePlayerStarterPackDeal";

	private string showDealsAfterUnlockString = "showDealsAfterUnlock";

	/// <summary>
	/// Makes unlockedSpecialDeals act only once for the life of this component.
	/// </summary>
	private bool haveFeatureUnlocked = false;
	
	void Start()
	{
		Init();
		
		// These events are static, so every handler added here is removed again in OnDestroy.
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady += HandlePlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow += HandlePlacementContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;        
		TapjoyUnity.TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		
		placement = TapjoyUnity.TJPlacement.CreatePlacement(placementNameString);
		loadPlacement(placement);
	}

	/// <summary>
	/// OnEnable runs before Start, so the first activation calls Init twice.
	/// </summary>
	void OnEnable()
	{
		Init();
	}

	private void Init()
	{
		StoreItemModel specialDealAvailable = PlayerHasSpecialDeals(categoryNameString);

		if(specialDealAvailable != null)
			Debug.Log("tapjoy specialdeal start dealItem: " + specialDealAvailable.id);
		else
			Debug.Log("tapjoy specialdeal start dealItem was null");

		if (specialDealAvailable == null)
		{
			Debug.Log("tapjoy specialdeal start dealItem was null, RETURNING in start!");
			
			SpecialDealDisplay.SetActive(false);
			return;
		}
		SpecialDealDisplay.SetActive(true);

		TimerScript.startLBTimer(specialDealAvailable.date_range.endDate);

		// PlayerHasSpecialDeals only returns items with purchased <= 0, so this runs only when
		// purchased is exactly 0. A negative count starts the countdown but never auto-hides the
		// display.
		if (specialDealAvailable.purchased >= 0)
		{
			StartCoroutine(DisableSpecialDeal(specialDealAvailable.date_range.endDate));
		}
	}

	public void unlockedSpecialDeals()
	{
		if (haveFeatureUnlocked)
			return;

		// The coroutine runs on the GameManager, so it does not need this component to be active.
		MonoSingleton<GameManager>.Get.StartCoroutine(showDealsAfterUnlock());
		haveFeatureUnlocked = true;
	}

	IEnumerator showDealsAfterUnlock()
	{
		// placement is only assigned in Start, so this polls every 0.16 s until Start has run.
		while (placement == null)
			yield return new WaitForSeconds(.16f);

		while (!placement.IsContentReady())
			yield return null;

		ShowDeal();
		Init();
	}

	void OnDestroy()
	{
		TapjoyUnity.TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TapjoyUnity.TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
	}

	/// <summary>
	/// Realtime waiting is unaffected by Time.timeScale, so the display hides at the deal's end
	/// time even while the game is paused.
	/// </summary>
	private IEnumerator DisableSpecialDeal(long endDateTime)
	{
		float seconds = Prirofen.Tools.Gamesparks.NetTime.NextTimeSeconds(endDateTime);

		Debug.Log("tapjoy SpecialDealTJPromotion: End time seconds remaining " + seconds);
		yield return new WaitForSecondsRealtime(seconds);

		SpecialDealDisplay.SetActive(false);
	}

	private StoreItemModel PlayerHasSpecialDeals(string category)
	{
		List<StoreItemModel> specialDeals = StoreModule.GetStoreItemsByCategory(category);
		if (specialDeals == null)
		{
			return null;
		}

		// List.Find returns the first match or null, so purchased counts of 0 or below count as
		// still available.
		return specialDeals.Find(x => x.purchased <= 0);
	}

	public void ShowDeal()
	{
		Debug.Log("tapjoy ShowDeal called, isContentReady " + placement.IsContentReady());
		
		placement.ShowContent();
	}

	public void HandlePlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
	{

	}


	public void HandlePlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{

	}


	public void HandlePlacementContentReady(TapjoyUnity.TJPlacement placement)
	{

	}


	public void HandlePlacementContentShow(TapjoyUnity.TJPlacement placement)
	{

	}


	/// <summary>
	/// Asks for fresh content as soon as the deal closes, so the next ShowDeal has content ready.
	/// </summary>
	public void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		loadPlacement(placement);
	}


	public void HandleOnPurchaseRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string productId)
	{
		purchaseDeal(productId);
	}

	private void purchaseDeal(string productId)
	{
		new GameSparks.Api.Requests.AnalyticsRequest()
			.SetKey("specialdeal_purchase")
			.SetData(new GSRequestData(new Dictionary<string, object>()
			{
				{"productId", productId},
				{"stage", "start"}
			}))
			.Send((response) =>
			{
			});
		
		StoreItemModel itemData = StoreModule.GetStoreItemById(productId);
		if (itemData == null)
		{
			// Returns without reloading the placement or refreshing the display.
			Debug.LogFormat(
				"purchaseDeal: invalid item name, no item found in store module: [{0}]",
				productId
			);

			MonoSingleton<DoozyHelper>.Get.ShowModalWindow("PopupContentUnavailable", placement);
			return;
		}

		// Only an item that has not been bought yet goes to the purchase handler; otherwise the
		// player sees the unavailable popup.
		if (itemData.purchased <= 0)
		{
			DealHandler.Purchase(itemData, null);
		}
		else
		{

			if (placement == null)
			{
				Debug.Log(" tapjoy : obj null BEFORE modal window");
			}

			
			MonoSingleton<DoozyHelper>.Get.ShowModalWindow("PopupContentUnavailable", placement);
		}

		// Uses the field placement rather than the event's argument, then reruns Init so the
		// display reflects the new purchase state.
		loadPlacement(placement);
		Init();
	}

	private void loadPlacement(TapjoyUnity.TJPlacement placement)
	{
		if (placement == null)
			placement = TapjoyUnity.TJPlacement.CreatePlacement(placementNameString);

		// When Tapjoy is not connected, no content is requested.
		if (TapjoyUnity.Tapjoy.IsConnected)
		{
			placement.RequestContent(); 
		}
	}
}
