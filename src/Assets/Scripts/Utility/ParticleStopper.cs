using UnityEngine;

namespace GA
{
    public class ParticleStopper : MonoBehaviour {

        // Use this for initialization
        void Start() {
            // Stops the system at Start, so a prefab that plays on awake stays idle until played.
            GetComponent<ParticleSystem>().Stop();
        }
    }
}
