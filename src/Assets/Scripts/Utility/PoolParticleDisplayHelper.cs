/*
 * Stops this object's particle system, children included, once the Transform given to SetTarget is
 * destroyed, then removes itself. Checking starts only after SetTarget, so a helper with no target
 * does nothing.
 */
using UnityEngine;

public class PoolParticleDisplayHelper : MonoBehaviour {

    [SerializeField]
    private Transform target;

    [SerializeField]
    private ParticleSystem ps;

    private bool isStartChecking;

    // Use this for initialization
    void Awake () {
        ps = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
        if (isStartChecking) {
            CheckTargetAlive();
        }
    }

    private void CheckTargetAlive() {
        if (target == null) {
            isStartChecking = false;
            ps.Stop(true);

            Destroy(this);
        }
    }

    public void SetTarget(Transform target) {
        this.target = target;

        isStartChecking = true;
    }
}
