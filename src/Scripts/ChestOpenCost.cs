using UnityEngine;
using GA;
using UnityEngine.UI;

/// <summary>
/// Holds the price label and price value, both set in the Inspector.
/// </summary>
public class ChestOpenCost : MonoBehaviour {

	public Text priceToOpen;
	public float price;

	// Use this for initialization
	void Start () {
	
	}



	// Update is called once per frame
	void Update () {


	}

	void ChestCost () {

	}


}
