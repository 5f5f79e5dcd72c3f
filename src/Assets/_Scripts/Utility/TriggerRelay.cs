/*
 * Relays a child sphere trigger's enter, stay and exit callbacks to subscribers, and keeps the
 * sphere's radius equal to the parent mount's attack range except on Scorpion mounts.
 */
using UnityEngine;
using GA.Db;

namespace GA
{
public class TriggerRelay : MonoBehaviour {
	//Delegate
	public delegate void TriggerDele(Collider other);
    public event TriggerDele Event_OnTriggerEnter, Event_OnTriggerStay, Event_OnTriggerExit;

	public void RegisterOnTriggerEnterEvent(TriggerDele temp){
        // Remove-then-add keeps each handler registered at most once; all three events use this
        // pattern.
        Event_OnTriggerEnter -= temp;
        Event_OnTriggerEnter += temp;
    }

	public void UnregisterTriggerEnterEvent(TriggerDele temp){
        Event_OnTriggerEnter -= temp;
    }

    public void RegisterOnTriggerStayEvent(TriggerDele temp){
        Event_OnTriggerStay -= temp;
        Event_OnTriggerStay += temp;
    }

    public void UnregisterTriggerStayEvent(TriggerDele temp){
        Event_OnTriggerStay -= temp;
    }

	public void RegisterOnTriggerExitEvent(TriggerDele temp){
		Event_OnTriggerExit -= temp;
		Event_OnTriggerExit += temp;
	}
	
	public void UnregisterTriggerExitEvent(TriggerDele temp){
		Event_OnTriggerExit -= temp;
	}


	[SerializeField]
	SphereCollider sphereCollider;

	[SerializeField]
	MountStats mountStats;

	void Awake()
	{
		sphereCollider = GetComponent<SphereCollider>();
		// Requires a parent with MountStats; the collider is read from this object.
		mountStats = transform.parent.GetComponent<MountStats>();
	}

    void Update(){
        // Scorpion radius is left to ReSize; for other mounts a ReSize lasts only until the next
        // frame.
        if (mountStats.MountType != MountType.Scorpion) {
            sphereCollider.radius = mountStats.Attack.attackRange;
        }
    }

	void OnTriggerEnter(Collider other){
		//If catch object is in stealth, discard the event
		if(other.gameObject.layer == LayerValues.Invisible){
			return;
		}

		if(Event_OnTriggerEnter != null){
			Event_OnTriggerEnter(other);
		}
    }

    void OnTriggerStay(Collider other)
    {
        // Stay and exit are not filtered by layer, so an invisible collider still reports them.
        if(Event_OnTriggerStay != null){
			Event_OnTriggerStay(other);
		}
    }

	void OnTriggerExit(Collider other)
	{
		if(Event_OnTriggerExit != null){
			Event_OnTriggerExit(other);
		}
	}

	public void ReSize(float newSize)
	{
		sphereCollider.radius = newSize;
	}


}
}
