/*
 * Shows one drop entry as either a mount or a potion: Init turns on the matching container and
 * assigns the sprite to that image, and SetSelected toggles a highlight object.
 */
using UnityEngine;
using UnityEngine.UI;


public class DropDisplayContainer : MonoBehaviour
{
    public Image mountImage			= null;
    public Image potionImage		= null;

    public GameObject mountContainer		= null;
    public GameObject potionContainer 		= null;


	public GameObject selectedIndicator 	= null;

    public void Init(Sprite sprite, bool isMount)
    {
		// Each reference is optional, and a null one is skipped.
		if ( mountContainer != null ) mountContainer.SetActive(isMount);
		if ( potionContainer != null  ) potionContainer.SetActive(!isMount);
		
		if ( isMount && mountImage != null ) mountImage.sprite = sprite;
		else if ( !isMount && potionImage != null ) potionImage.sprite = sprite;
    }

	public void SetSelected(bool selected)
	{
		if(selectedIndicator!=null)
			selectedIndicator.SetActive(selected);
	}
	
}
