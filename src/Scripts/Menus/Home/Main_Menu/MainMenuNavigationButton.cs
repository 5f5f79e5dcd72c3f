/*
 * A main-menu navigation button with selected and locked looks, toggled by named UI events passed
 * to ProcessDoozyEvent. Selecting swaps the button sprite to the icon item's alternate sprite and
 * disables the button. Locking disables the button and applies the material helpers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using GA;

[RequireComponent(typeof(UITrigger))]
public class MainMenuNavigationButton : MonoBehaviour
{
    private bool isSelected;
    private bool isLocked;

    private IconResource.Item iconItem;

    public string[] selectEvents;
    public string[] deselectEvents;
    public Button button;
    public Image buttonImage;
    public ImageMaterialHelper buttonMaterialHelper;
    public Image iconImage;
    public ImageMaterialHelper iconMaterialHelper;
    public GameObject lockedOverlay;
    public bool startSelected;

    void Start()
    {
        isSelected = false;
        // isSelected is cleared first and the change is forced, so the startSelected look is
        // always applied once.
        SetSelectedStatus(startSelected, true);
    }

    public void SetLockedStatus(bool locked)
    {
        isLocked = locked;
        button.enabled = !locked;

        if (isLocked)
        {
            buttonMaterialHelper.ApplyMaterial();
            iconMaterialHelper.ApplyMaterial();
        }
        else
        {
            buttonMaterialHelper.RemoveMaterial();
            iconMaterialHelper.RemoveMaterial();
        }

        if (lockedOverlay != null)
        {
            lockedOverlay.SetActive(locked);
        }
    }

    public void SetSelectedStatus(bool selected, bool force = false)
    {
        // Locked buttons ignore selection changes, and unforced calls that would not change the
        // state do nothing.
        if (isLocked || (!force && isSelected == selected))
        {
            return;
        }

        isSelected = selected;
        button.enabled = !selected;

        if (iconItem == null)
        {
            // The 'button_navigation' icon item is fetched once and cached for later calls.
            iconItem = IconResourceContainer.Get.GetItem("button_navigation", null);
        }
        buttonImage.sprite = isSelected ? iconItem.alternateSprite : iconItem.image;

        if (lockedOverlay != null)
        {
            lockedOverlay.SetActive(false);
        }
    }

    public void ProcessDoozyEvent(string eventName)
    {
        if (isSelected)
        {
            if (Array.Exists(deselectEvents, s => s == eventName))
            {
                SetSelectedStatus(false);
            }
        }
        else
        {
            if (Array.Exists(selectEvents, s => s == eventName))
            {
                SetSelectedStatus(true);
                // When any select event matches, the first select event name is posted with
                // WINDOW_OPEN, whichever one matched.
                Notification.Post("WINDOW_OPEN", selectEvents[0]);
            }
        }
    }
}
