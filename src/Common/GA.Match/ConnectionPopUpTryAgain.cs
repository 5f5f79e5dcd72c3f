/*
 * Try-again button for the connection popup: it reconnects GameSparks when it is unavailable, then
 * hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using GameSparks.Core;

using DoozyUI;

public class ConnectionPopUpTryAgain : MonoBehaviour
{

	public Button tryAgainPopUpButton;
	public UIElement element;

	public void onClickedTryAgainPopUpButton()
	{
		if (!GS.Available) {
			GS.Reconnect ();

			element.Hide(false);
		}

		element.Hide (false);
	}
}
