/*
 * On Start, looks up the mount named by mountType and dresses its card with a frame and level-box
 * sprite chosen by rarity, plus the mount's level as text.
 */
using System;
using System.Collections.Generic;
using GA;
using GA.Db;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RarityBorder : MonoBehaviour
{
    public string mountType;
    public Image RarityFrame;
    public Image LevelBox;
    public Text MountLevel;
    Dictionary<string, object> mountList = PlayerCloud.GetMountsDictionary();
    

    // Use this for initialization
    void Start ()
    {
        // mountType must match a MountType member name exactly. Otherwise Enum.Parse throws
        // ArgumentException and nothing below runs.
        GA.MountItem mt = PlayerCloud.GetMountItem((MountType)Enum.Parse(typeof(MountType), mountType));
        Debug.Log(mountType + "'s rarity is " + mt.rarity);
        // The three comparisons load bronze, purple or gold sprites from Resources. A rarity that
        // matches none of them keeps the sprites set in the scene.
        if (mt.rarity == 1)
        {
            RarityFrame.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/RarityBorders/BronzeRarity");
            LevelBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/Level_Box/BronzeRarity");          
        }
        else if (mt.rarity == 0.3)
        {
            RarityFrame.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/RarityBorders/PurpleRarity");
            LevelBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/Level_Box/PurpleRarity");
        }
        else if (mt.rarity == 0.1)
        {
            RarityFrame.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/RarityBorders/GoldRarity");
            LevelBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Collections/Level_Box/GoldRarity");
        }
        MountLevel.GetComponent<Text>().text = mt.level.ToString();
        
        
	}
}
