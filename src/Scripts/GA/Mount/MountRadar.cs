/*
 * Keeps an arrow pointing at a target mount and tints it with that mount's battler colour. Start
 * resolves the display objects, shows either the canvas arrow or the 3D arrow model according to
 * alternateDisplayEnabled, and colours it once. LateUpdate then turns it toward the target each
 * frame and shows it only while the target is active and farther than 20 units away. A target
 * carrying a MountManager must be assigned before Start.
 */
using UnityEngine;

public class MountRadar : MonoBehaviour {
    private const string TINT_COLOR_PARAM = "_TintColor";
    public Transform target;
    GameObject targetObj;

    Transform myTransform;
    [SerializeField]
    bool started = false;
    /// <summary>
    /// Within this distance the arrow is hidden, e.g. a target 15 units away shows nothing.
    /// </summary>
    private const float minDistance = 20;

    [SerializeField]
    UnityEngine.CanvasGroup canvasGroup;
    [SerializeField]
    UnityEngine.Renderer rend;
    [SerializeField]
    bool alternateDisplayEnabled = false;

    [SerializeField]
    GameObject mainDisplay;
    [SerializeField]
    GameObject alternateDisplay;

    void Start() {
        targetObj = target.gameObject;

        if (mainDisplay == null) {
            mainDisplay = transform.FindChild("Canvas_Arrow").gameObject;
        }

        if (alternateDisplay == null) {
            alternateDisplay = transform.FindChild("ArrowModelOffset").gameObject;
        }

        mainDisplay.SetActive(!alternateDisplayEnabled);
        alternateDisplay.SetActive(alternateDisplayEnabled);

        if (canvasGroup == null) {
            canvasGroup = GetComponentInChildren<UnityEngine.CanvasGroup>();
        }

        if (rend == null) {
            rend = GetComponentInChildren<Renderer>();
        }

        myTransform = transform;
        SetupArrow();

        // The arrow's local position is reset to zero 0.2 seconds after Start.
        Invoke("SetPointerToZero", 0.2f);
    }

    void SetPointerToZero() {
        myTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Running in LateUpdate means the direction uses positions after this frame's movement.
    /// </summary>
    void LateUpdate() {
        if (targetObj == null) {
            return;
        }

        if (targetObj.activeInHierarchy) {
            float distance = Vector3.Distance(transform.position, target.position);

            if (distance > minDistance) {
                SetVisible(true);
                myTransform.LookAt(target.transform);
            } else {
                SetVisible(false);
            }
        } else {
            SetVisible(false);
        }
    }

    /// <summary>
    /// The canvas arrow is hidden through its alpha, the model arrow by toggling its renderer.
    /// </summary>
    void SetVisible(bool visible) {
        if (alternateDisplayEnabled) {
            rend.enabled = visible;
        } else {
            canvasGroup.alpha = visible ? 1 : 0;
        }
    }

    /// <summary>
    /// The colour stays as the last SetupArrow set it.
    /// </summary>
    public void ChangeTarget(GameObject newTarget) {
        targetObj = newTarget;
        target = newTarget.transform;
    }

    /// <summary>
    /// Reads the target's battlerId, so the target needs a MountManager.
    /// </summary>
    public void SetupArrow() {
        started = true;

        GA.MountManager mount = target.GetComponent<GA.MountManager>();

        if (alternateDisplayEnabled) {
            Color originalColor = rend.material.GetColor(TINT_COLOR_PARAM);
            Color newColor = GA.PlayerColor.FindScene().GetColor(mount.battlerId);
            newColor.a = originalColor.a; // Keep alpha value
            rend.material.SetColor(TINT_COLOR_PARAM, newColor);
        } else {
            UnityEngine.UI.Image arrow = GetComponentInChildren<UnityEngine.UI.Image>();
            arrow.color = GA.PlayerColor.FindScene().GetColor(mount.battlerId);
        }
    }
}
