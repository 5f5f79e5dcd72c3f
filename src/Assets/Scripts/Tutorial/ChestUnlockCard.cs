/*
 * Holds Inspector references for a chest reward card's icon, DoozyUI element and text fields. Its
 * Init, Show and Hide entry points have empty bodies.
 */
using UnityEngine;


using UnityEngine.UI;

namespace GA
{
  public class ChestUnlockCard : MonoBehaviour
  {
    public Image iconImage;
    public DoozyUI.UIElement element;
    public Text textItemCategory;
    public Text textItemType;
    public Text textRarity;
    public Text textNumberProgress;
    public Text textCurrencyValue;

    void Start ()
    {	
	  }

    public void Init()
    {
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }
  }
}
