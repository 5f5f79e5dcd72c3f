/*
 * Buy-more-gems prompt: the buy button hides the purchase confirmation popup and scrolls the store
 * menu to the gems category.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using GA;

public class NotEnoughGems : MonoBehaviour
{
	public Button closeBuyMoreGemsPopUp;
	public Button buyMoreGems;

	public StoreMenu storeMenu;

	// Use this for initialization
	void Start ()
	{
		storeMenu = Object.FindObjectOfType<StoreMenu> ();
	}

	public void onClickedBuyMoreGemsButton ()
	{
		UIManager.HideUiElement ("Popup/ConfirmPurchase");

		// The store menu is searched for again here in case none existed when Start ran.
		if (storeMenu == null) {
			storeMenu = Object.FindObjectOfType<StoreMenu> ();
		}

		if (storeMenu) {
			storeMenu.SetPositionToCategory ("gems");
		}
	}

	public void onClickedCloseBuyMoreGemsPopUpButton ()
	{
	}
}
