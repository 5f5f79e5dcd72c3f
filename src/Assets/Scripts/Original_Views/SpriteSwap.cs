/*
 * Shows one sprite at a time from swapList on the sibling Image. It can step forward or backward
 * with wrap-around, or jump to an index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SpriteSwap : MonoBehaviour 
{
	public int startIndex;
	public bool setOnStart;
	public Sprite[] swapList;

	private int currentIndex;
	private Image myImage;

	protected void Start()
	{
		myImage = GetComponent<Image>();
		if(setOnStart)
			Set(startIndex);
	}

	public void Next(){
		currentIndex++;
		if(currentIndex >= swapList.Length)
		{
			currentIndex = 0;
		}
		
		Set(currentIndex);
	}

	public void Previous(){
		currentIndex--;
		if(currentIndex < 0)
		{
			currentIndex = swapList.Length - 1;
		}
		
		Set(currentIndex);
	}

	public void Set(int index)
	{
		// Indexes at or past the end of the list are ignored, and with an empty list every call
		// returns here.
		if(index >= swapList.Length)
			return;
		
		// A negative index is raised to 0.
		currentIndex = Mathf.Clamp(index, 0, swapList.Length);

		if(myImage == null)
			myImage = GetComponent<Image>();
		
		myImage.sprite = swapList[currentIndex];
	}
}
