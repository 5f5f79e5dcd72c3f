/*
 * Stores the Tapjoy placement passed in when its popup opens. On request it hides the popup and,
 * if a placement was stored, shows that placement's content.
 */
using UnityEngine;
using TapjoyUnity;
using GA.UI;

public class OfferNotAvailable : MonoBehaviour 
{
	TJPlacement placement;
	public PopupObserver popupObserver;

	void Start(){
		popupObserver.onOpenEvent = OnOpen;
	}

	void OnOpen(object obj){
		if(obj == null)
			Debug.Log("TRACE:::::::: obj null inside modal window");
		placement = (TJPlacement) obj;
	}

	public void ShowTapjoyPlacement()
	{
		popupObserver.element.Hide();
		if(placement != null)
		{
			placement.ShowContent();
			Debug.Log("TRACE:::::::: ShowTapjoyPlacement being called now!");
		}
	}


}
