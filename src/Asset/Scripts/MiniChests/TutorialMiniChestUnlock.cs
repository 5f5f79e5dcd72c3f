/*
 * Exposes the mini-chest panel's close, unlock and pay-to-unlock buttons as Inspector fields, plus
 * a public close-click handler for button events.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using Prirofen.Gamesparks.Modules.Inventory;
using Prirofen.Gamesparks.Modules.Tutorial;
using GA;

public class PopupMiniChestUnlock : MonoBehaviour {


    public Button closeChestPanelButton;
    public Button unlockButton;
    public Button payToUnlockButton;

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void onClickedCloseChestPanelButton(){

    }

}
