/*
 * Holds references to chest reward objects and a gold text; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardsEarnedScreen : MonoBehaviour {
    public GameObject[] chestReward;
    public Text goldEarnedText;

	void Start () {
	}
	
	void Update () {
	
	}
}
