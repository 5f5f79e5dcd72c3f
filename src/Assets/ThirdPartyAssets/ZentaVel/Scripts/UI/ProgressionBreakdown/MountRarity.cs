using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references and flags only. It has no behaviour of its own.
/// </summary>
public class MountRarity : MonoBehaviour
{
    public Image mountImage;
    public Image mountProgressBar;
    public Text mountProgressCurrentText;
    public Text mountProgressToRankText;
    public bool isNew = false;
    public bool isReadyToLevelUp = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
