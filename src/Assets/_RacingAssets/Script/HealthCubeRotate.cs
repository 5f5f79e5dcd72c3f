/*
 * Spins the object every frame at fixed per-axis degrees per second.
 */
using UnityEngine;

public class HealthCubeRotate : MonoBehaviour {
	void Update () {
		transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
	}
}
