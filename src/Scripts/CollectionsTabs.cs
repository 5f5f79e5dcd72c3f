/*
 * Shows the tutorial mount grid only while the Tutorial scene is active and hides it in every
 * other scene.
 */
using UnityEngine;
using UnityEngine.UI;
using GA.UI;
using GA;

public class CollectionsTabs : MonoBehaviour {

    public Button mountTab;

    public GameObject tutorialMountGrid;

	// Use this for initialization
	void Start () {
	
        // A null grid reference skips the toggle entirely.
        if (tutorialMountGrid != null)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
                tutorialMountGrid.SetActive(false);
            else
                tutorialMountGrid.SetActive(true);
        }
	}
	
	public void onClickedMountTab(){

	}
}
