using UnityEngine;
using GA;

/// <summary>
/// Start and Update are empty, so this component adds no behaviour.
/// </summary>
public class ChestButtonChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
