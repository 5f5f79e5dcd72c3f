/*
 * Holds the strings for one mount stat row and copies them into its Text labels on Start. The XP
 * label is optional and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using GA;

public class MountStatsData : MonoBehaviour
{
    public string statNameString;
    public string statRatingString;
    public string statXPAddString;

    public Image statIcon;
    public Text statName;
    public Text statRating;
    public Text statXPAdd;

    // Use this for initialization
    void Start()
    {
        statName.text = statNameString;
        statRating.text = statRatingString;
        if (statXPAdd != null)
        {
            statXPAdd.text = statXPAddString;
        }
    }
}
