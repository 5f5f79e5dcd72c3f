/*
 * Keeps a static reference to the last awakened instance and asks FeatureLockModule for an update
 * on start. It shows the tutorial battle button only in the scene named Tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuBattleUI : MonoBehaviour
{
    public static MainMenuBattleUI Instance;
    public Button tutorialBattleButton;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        FeatureLockModule.RequestUpdate();

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            tutorialBattleButton.gameObject.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
