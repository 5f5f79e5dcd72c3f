/*
 * Serves as a tutorial pickup that a mount collects by entering its trigger. It then hides and
 * comes back after respawnTime seconds. A health pack adds 25 HP. A speed-up adds 1.425 speed for
 * 1.5 seconds and then subtracts the same amount. Only objects tagged "MountRoot" can collect it,
 * and only while it is active.
 */
using UnityEngine;
using GA;

public class TutorialPickup : MonoBehaviour {


	public Collider myCollider;
	public MeshRenderer myRenderer;
	/// <summary>
	/// Holds only the mount from the latest speed pickup; BuffOver removes the bonus from that one.
	/// </summary>
	GameObject playerBuffed;
	public PickupType pickupType;
	bool activated;
	public float respawnTime = 10;
	float speedUpDuration = 1.5f;
	float speedUpAmount = 1.425f;

	void Start () {
	
		Respawn();
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		
		Debug.Log(other.gameObject.tag);
		if (other.gameObject.tag == "MountRoot" && activated) {
			
			PickedUp(other.gameObject);
		}
	}
	
	void PickedUp(GameObject mount) {
		
		activated = false;
		myCollider.enabled = false;
		myRenderer.enabled = false;
		// The respawn delay starts at pickup, regardless of the buff duration.
		Invoke("Respawn", respawnTime);
		
		if (pickupType == PickupType.HealthPack) {
			
			mount.GetComponent<MountStats>().AddHp(25);
		 } else if (pickupType == PickupType.Speedup) {
			
			mount.GetComponent<MountStats>().AddSpeed(speedUpAmount);
			playerBuffed = mount;
			Invoke("BuffOver", speedUpDuration);
		}
	}
	
	void BuffOver() {
		
		if (pickupType == PickupType.Speedup) {
			
			if (playerBuffed != null) {
				
				// The removal is skipped if the buffed mount no longer exists.
				playerBuffed.GetComponent<MountStats>().AddSpeed(-speedUpAmount);
			}
			print("BUFF OVER");
		}
	}
	
	void Respawn() {
		
		activated = true;
		myCollider.enabled = true;
		myRenderer.enabled = true;
	}
}
