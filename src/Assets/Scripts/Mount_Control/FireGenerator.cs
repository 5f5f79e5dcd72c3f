/*
 * Leaves a trail of copies of the fireZone prefab. Each physics tick it recomputes a point
 * fireDistance ahead along transform.forward. Once that point is stepDistance or more from where
 * the last copy was dropped, it spawns a copy there with this object's local rotation and measures
 * from the new spot. Start sets the first reference point.
 */
using GA;
using UnityEngine;

public class FireGenerator : MonoBehaviour {

    [SerializeField]
    private GameObject fireZone;

    [SerializeField]
    private float fireDistance;

    [SerializeField]
    private float stepDistance;
    private float curDistance;

    private Vector3 start;
    private Vector3 end;

    private Vector3 fireGeneratePoint;

    private void Start() {
        fireGeneratePoint = transform.localPosition + transform.forward * fireDistance;
        start = fireGeneratePoint;
    }

    private void FixedUpdate() {
        fireGeneratePoint = transform.localPosition + transform.forward * fireDistance;
        end = fireGeneratePoint;

        curDistance = Vector3.Distance(start, end);
        if (curDistance >= stepDistance) {
            curDistance = 0;
            start = fireGeneratePoint;
            // generate
            Generate();
        }
    }

    private void Generate() {
        Instantiate(fireZone, fireGeneratePoint, transform.localRotation);
    }
}
