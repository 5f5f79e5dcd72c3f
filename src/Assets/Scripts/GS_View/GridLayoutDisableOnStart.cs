/*
 * Turns off the sibling GridLayoutGroup in Awake, before any Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridLayoutDisableOnStart : MonoBehaviour {

	void Awake(){
		GetComponent<GridLayoutGroup>().enabled = false;
	}

	// Use this for initialization
	void Start () {
	
	}
}
