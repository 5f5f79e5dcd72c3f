/*
 * Stretches a particle beam from this object toward target. Each frame it faces the target and
 * sets the start lifetime to a tenth of the distance, so 20 units gives 2 seconds.
 */
using GA;
using UnityEngine;

public class ParticleRay : MonoBehaviour {

    [SerializeField]
    private Transform from;

    [SerializeField]
    private Transform target;

    [SerializeField]
    private ParticleSystem particleSys;

    public float angle;
    public float distance;

    // Use this for initialization
    void Start () {
        from = transform;
        particleSys = transform.GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(target);
        distance = Vector3.Distance(from.position, target.position);
        particleSys.startLifetime = distance / 10;
    }
}
