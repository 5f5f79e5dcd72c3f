/*
 * Tutorial reward popup: each Tutorial_*BattleClear method shows one chest image (bronze for the
 * first battle, silver for the second, gold for the third), hides the other three and sets the
 * coin text to "10". None of these methods shows the platinum chest, and Start and Update do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class rewardsPopUp : MonoBehaviour {

    public GameObject rewardsPanel;
    public Text coinsReceivedText;
    public Image bronzeChestImage, silverChestImage, goldChestImage, platinumChestImage;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Tutorial_FirstBattleClear ()
    {
        // All four chests are set explicitly, so the popup shows only this one chest whichever
        // method ran before.
        bronzeChestImage.gameObject.SetActive(true);
        silverChestImage.gameObject.SetActive(false);
        goldChestImage.gameObject.SetActive(false);
        platinumChestImage.gameObject.SetActive(false);
        coinsReceivedText.text = "10";
    }

    public void Tutorial_SecondBattleClear()
    {
        bronzeChestImage.gameObject.SetActive(false);
        silverChestImage.gameObject.SetActive(true);
        goldChestImage.gameObject.SetActive(false);
        platinumChestImage.gameObject.SetActive(false);
        coinsReceivedText.text = "10";
    }

    public void Tutorial_ThirdBattleClear()
    {
        bronzeChestImage.gameObject.SetActive(false);
        silverChestImage.gameObject.SetActive(false);
        goldChestImage.gameObject.SetActive(true);
        platinumChestImage.gameObject.SetActive(false);
        coinsReceivedText.text = "10";
    }
}
