using UnityEngine;
using GA;
using UnityEngine.UI;

/// <summary>
/// Holds Inspector references to the prestige image and unlock level text.
/// </summary>
public class LevelToUnlock : MonoBehaviour {
	public Image prestigeLvlToUnlock;
	public Text LvlToUnlockText;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
