/*
 * Sets the sibling Image's sprite from an icon resource id. It takes the item from
 * IconResourceContainer first, using its alternate sprite on request. Otherwise it loads path plus
 * id from Resources when a path is given.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class IconImage : MonoBehaviour 
{
	public string resourceId;
	public bool onStart;

	void Start()
	{
		if(onStart)
		{
			Init(resourceId);
		}
	}

	public void Init(string resID, bool alternate = false)
	{
		Init(resID, string.Empty, alternate);
	}

	public void Init(string resID, string path, bool alternate = false)
	{
		resourceId = resID;

		// While no GameManager exists nothing is loaded, though resourceId is still stored.
		if (GameManager.Get == null)
			return;

		GA.IconResource.Item item = null;

		if(GA.IconResourceContainer.Get != null)
			item = GA.IconResourceContainer.Get.GetItem (resID);

		if (item != null) 
		{
			GetComponent<Image>().sprite = item.image;
			if (alternate)
				GetComponent<Image>().sprite = item.alternateSprite;
		}
		else if(path.Length > 0)
		{
			Sprite item_nr = (Sprite) Resources.Load<Sprite>(path+resID);

			if(item_nr != null)
				GetComponent<Image>().sprite = item_nr;
		}
	}
}
