using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a rarity label reference; Start and Update do nothing.
/// </summary>
public class MountStatsMountImage : MonoBehaviour
{
    
    public Text rarity;
   
    // Use this for initialization
    void Start()
    {


    }


    // Update is called once per frame
    void Update()
    {

    }


}
