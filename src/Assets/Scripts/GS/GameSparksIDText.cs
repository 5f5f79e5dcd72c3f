/*
 * Shows the player ID from GA.PlayerCloud in the sibling Text component once, when the object
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GameSparksIDText : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Text t = GetComponent<Text>();

		if(t == null)
			Debug.Log("Text object not found");


		t.text = GA.PlayerCloud.GetPlayerID();
	}
}
