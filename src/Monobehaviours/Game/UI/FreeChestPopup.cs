/*
 * Popup that asks whether to open the free chest. It receives a FreeChestBundle holding the
 * opening callback and the button's x position, moves itself over the button, and on the open
 * button runs the callback and hides. The chest and division images are set to fixed icons in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using System;
using I2.Loc;
using ArabicSupport;

public class FreeChestPopup : MonoBase
{
    public GA.UI.PopupObserver popup;
    
    public Image chestImage;

    public Image divisionEmblem;

    public UIElement element;

    private Action openChestAction;
    
    [System.Serializable]
    public class FreeChestBundle
    {
        [SerializeField]
        public Action openChestAction;
        [SerializeField]
        public float xPosition;

        public FreeChestBundle(Action openChestAction , float xPosition)
        {
            this.openChestAction = openChestAction;
            this.xPosition = xPosition;
        }
    }

    protected override void Start()
    {
        base.Start();

        popup.onOpenEvent = OpenEvent;

        // For now Ignore divison
        chestImage.sprite = MonoSingleton<GA.IconResourceContainer>.Get.GetItem("chest_wood", null).image;
        divisionEmblem.sprite = MonoSingleton<GA.IconResourceContainer>.Get.GetItem("division_0", null).image;
    }
    
    void OpenEvent(object obj)
    {
        // The bundle can arrive as JSON text or as the object itself; a failure logs an error and
        // hides the popup.
        FreeChestBundle fcb = null;

        try
        {
            if (obj is string)
            {
                fcb = JsonUtility.FromJson<FreeChestBundle>(obj as string);
            }
            else if (obj is FreeChestBundle)
            {
                fcb = (FreeChestBundle)obj;
            }
           
        }
        catch
        {
            Debug.LogError("PopupChestUnlock: UnlockBundle failed ");
            popup.element.Hide(false);
        }

        init(fcb);
    }

    void init(FreeChestBundle fcb)
    {
        openChestAction = fcb.openChestAction;
        
        // Only x is taken from the bundle; y stays where the popup already is.
        this.gameObject.transform.position = new Vector2(fcb.xPosition, this.gameObject.transform.position.y);
    }

    public void OnOpenButton()
    {
        // Nothing runs when no action was supplied, but the popup still hides.
        openChestAction?.Invoke();
        element.Hide(false);
    }

}
