/*
 * Moves the main camera to follow a target from an offset set by the camera's tilt, limits how far
 * it follows toward the arena edge, and adds a decaying random shake. Each LateUpdate first places
 * the camera through FollowTarget using the previous frame's shake offset, then rolls a new offset
 * and lowers the shake strength. A shake can be started statically by event name, which finds the
 * camera through Camera.main and reads strength and duration from ShakeEventData, or on an
 * instance with explicit values. lastPosition holds the unshaken position, so shake offsets never
 * build up. SetFollowTarget reads camTransform, so it must run after Awake.
 */
using GA;
using DG.Tweening;
using UnityEngine;

public class MountCamera : MonoBehaviour
{
    /// <summary>
    /// Below this distance the follow stops easing and snaps onto the target position.
    /// </summary>
    private const float ZERO_LERP_THRESHOLD = 0.1f;
    private const float SHAKE_DURATION_DEFAULT = 0.5f;
    private const float SHAKE_STRENGTH_DEFAULT = 0.5f;
    private const float SHAKE_X_FACTOR = 1.0f;
    private const float SHAKE_Y_FACTOR = 0.5f;
    private const float SHAKE_Z_FACTOR = 0.5f;

    public Camera cam;
    private Transform camTransform;

    private Transform followTarget;
    private Vector3 followOffset;

    private Vector3 targetPosition;
    private Vector3 lastPosition;

    public ShakeEventData shakeEventData;
    private Vector3 shakeOffset;
    private float currentShakeStrength;
    private float currentShakeDuration;
    private float shakeStrengthIncrement;

    [SerializeField] private float followDistance;
    [SerializeField] private float followSpeed;
    [SerializeField] private float arenaSize = 70;
    [SerializeField] private float arenaAspectAdjust = 10;
    [SerializeField] private float arenaCenterOffsetX;
    [SerializeField] private float arenaCenterOffsetZ;

    /// <summary>
    /// Found on the first static Shake; Unity's overloaded null check treats a destroyed camera as
    /// null, so it is looked up again.
    /// </summary>
    static MountCamera sceneCamera;
    public float Distance
    {
        // World height of the camera, not its distance to the target.
        get { return CamTransform.position.y; }
    }

    /// <summary>
    /// Falls back to this object's transform only when Awake has not set camTransform to
    /// Camera.main's transform.
    /// </summary>
    public Transform CamTransform
    {
        get
        {
            if (camTransform == null)
            {
                camTransform = transform;
            }

            return camTransform;
        }
    }

    /// <summary>
    /// Shake the camera by the strength and duration defined by the named shake event in the shakeEventData
    /// </summary>
    /// <param name="shakeEventName"> The name of the event shake to apply</param>
    public static void Shake(string shakeEventName)
    {
        if (sceneCamera == null)
        {
            sceneCamera = FindInScene();
        }

        if (sceneCamera != null)
        {
            float newShakeStrength = SHAKE_STRENGTH_DEFAULT;
            float newShakeDuration = SHAKE_DURATION_DEFAULT;

            // An unknown event name keeps the defaults of 0.5 strength and 0.5 duration.
            var shakeEvent = sceneCamera.shakeEventData.Get(shakeEventName);
            if (shakeEvent != null)
            {
                newShakeStrength = shakeEvent.strength;
                newShakeDuration = shakeEvent.duration;
            }

            sceneCamera.Shake(newShakeStrength, newShakeDuration);
        }
    }

    /// <summary>
    /// Shake the camera with the plain defined strength and duration
    /// </summary>
    /// <param name="strength"> Strength of the shake</param>
    /// <param name="duration"> How long the camera should shake</param>
    /// <param name="combineStrength"> Whether the new given strength should be added to or replace the current strength</param>
    /// <param name="combineDuration"> Whether the new given duration should be added to or replace the current duration</param>
    public void Shake(float strength = SHAKE_STRENGTH_DEFAULT, float duration = SHAKE_DURATION_DEFAULT, bool combineStrength = false, bool combineDuration = false)
    {
        // Without combining, the larger value wins, so a weak shake cannot cut a strong one short:
        // current 0.3 and new 0.5 give 0.5, or 0.8 when combined.
        currentShakeStrength = combineStrength ? currentShakeStrength + strength : Mathf.Max(currentShakeStrength, strength);
        currentShakeDuration = combineDuration ? currentShakeDuration + duration : Mathf.Max(currentShakeDuration, duration);

        // Strength per second that brings the shake to zero over the duration, e.g. 0.5 over 0.5 s
        // decays at 1.0 per second; the duration is the remaining time, since LateUpdate counts it
        // down.
        shakeStrengthIncrement = currentShakeStrength * (1.0f / currentShakeDuration);
    }

    public static MountCamera FindInScene()
    {
        MountCamera ret = null;
        // Returns null when the main camera has no MountCamera.
        ret = Camera.main.GetComponent<MountCamera>();
        return ret;
    }

    public void SetFollowTarget(Transform t)
    {
        followTarget = t;

        // The offset is set from the angle between the view direction and straight down: with 30
        // degrees and followDistance 20 it is y = 10 and z = -17.32.
        float angle = Vector3.Angle(camTransform.forward, Vector3.down);    
        
        followOffset.x = 0;
        followOffset.y = Mathf.Sin(angle * Mathf.Deg2Rad) * followDistance;
        followOffset.z = -1 * Mathf.Cos(angle * Mathf.Deg2Rad) * followDistance;
    }

    void Awake()
    {
        cam           = Camera.main;
        camTransform  = cam.transform;
        lastPosition  = camTransform.position;
    }

    private void LateUpdate()
    {
        FollowTarget();
        //Work out the stepped shake position
        if (currentShakeStrength > 0)
        {
            // Each axis is random within plus or minus the strength, with the vertical and depth
            // axes at half weight.
            shakeOffset = new Vector3(SHAKE_X_FACTOR * Random.Range(-currentShakeStrength, currentShakeStrength),
            SHAKE_Y_FACTOR * Random.Range(-currentShakeStrength, currentShakeStrength),
            SHAKE_Z_FACTOR * Random.Range(-currentShakeStrength, currentShakeStrength));
    
            // Strength falls linearly and decides when shaking ends; the duration is only counted
            // down for later Shake calls.
            currentShakeStrength -= shakeStrengthIncrement * Time.deltaTime;
            currentShakeDuration -= Time.deltaTime;
        }
        else
        {
            shakeOffset = Vector3.zero;
            // Clears the small negative strength left by the last decay step.
            currentShakeStrength = 0.0f;
        }
    }

    private void FollowTarget()
    {
        if (followTarget == null)
        {
            // With no target the camera holds its last unshaken spot, so shaking still works.
            camTransform.position = lastPosition + shakeOffset;
            return;
        }

        Vector3 followTargetPosition = followTarget.position;
        // The center sits at the target's height so the direction from it is horizontal.
        Vector3 arenaCenter = new Vector3(arenaCenterOffsetX, followTargetPosition.y, arenaCenterOffsetZ);
        Vector3 targetDirection = Vector3.Normalize(followTargetPosition - arenaCenter);
        // Wide screens shrink the follow radius: aspect 1.78 gives (1 - 1.78) * 10 = -7.8, so 70
        // becomes 62.2, while aspects below 1 enlarge it.
        float aspectToUse = (1 - cam.aspect);
        float extraSize = aspectToUse * arenaAspectAdjust;
        Vector3 maxPosition = arenaCenter + targetDirection * (arenaSize + extraSize);

        // Squared lengths are measured from the world origin, which saves a square root.
        if (followTargetPosition.sqrMagnitude > maxPosition.sqrMagnitude)
        {
            followTargetPosition = maxPosition; 
        }

        targetPosition = followTargetPosition + followOffset;

        Vector3 camPosition = camTransform.position;

        // A speed of zero or less snaps every frame; otherwise each frame covers followSpeed *
        // deltaTime of the gap, e.g. 5 at 60 fps is about 8 percent.
        if (followSpeed > 0)
        {
            if (Vector3.Distance(camTransform.position, targetPosition) > ZERO_LERP_THRESHOLD)
            {
                camPosition = Vector3.Lerp(camTransform.position, targetPosition, followSpeed * Time.deltaTime);
            }
            else
            {
                camPosition = targetPosition;
            }
        }
        else
        {
            camPosition = targetPosition;
        }

        camTransform.position = camPosition + shakeOffset;
        // Stores the unshaken position for the next frame and the no-target case.
        lastPosition = camPosition;
    }

    public void SetFollowSpeed(float newFollowSpeed)
    {
        followSpeed = newFollowSpeed;
    }

    public float GetFollowSpeed()
    {
        return followSpeed;
    }

    public bool CameraOnTarget()
    {
        // Measured from the shaken camera position, so a strong shake can briefly report
        // off-target.
        if (Vector3.Distance(camTransform.position, targetPosition) > 5.1f)
        {
            return false;
        }

        return true;
    }
}
