/*
 * Provides Quit for UI hooks, closing the application through Application.Quit.
 */
using UnityEngine;
using RendaLor.WEP;
using GA.Social.UI;

public class MainMenu : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        

    }

    public void Quit()
    {
        Application.Quit();
    }

}
