/*
 * Opens the arena information popup when clicked, but only once chest tier data and its items list
 * have loaded; otherwise the click does nothing.
 */
using UnityEngine;
using GA;
using GA.UI;

public class ArenaOpenPopUp : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnArenaClicked()
    {
        if (MetaCloud.chestTierInfo != null && MetaCloud.chestTierInfo.items != null)
        {
            DoozyHelper.Get.ShowModalWindow("PopupArenaMenu", null);
            Notification.Post("WINDOW_OPEN", "Arena Information");
        }

    }
}
