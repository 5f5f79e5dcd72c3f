/*
 * Keeps an arrow pointing from its own position toward a target object, hiding it when the target
 * is inactive or within 20 units and destroying it once the target is gone. Nothing happens per
 * frame until SetupArrow assigns the target and sets started. SetupArrow also tints the arrow with
 * the color of the player whose peer ID is on the target's NetworkMountManager, if there is one.
 * alternateDisplayEnabled picks either a UI display faded through a CanvasGroup or a
 * renderer-based display.
 */
using UnityEngine;
using UnityEngine.UI;
using GA.Network;

namespace GA
{
    public class ArrowObject : MonoBehaviour
    {
        private const string TINT_COLOR_PARAM = "_TintColor";

        private Transform myTransform;

        [SerializeField]
        private bool started = false;
        [SerializeField]
        private GameObject target;

        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private Renderer rend;

        [SerializeField]
        private bool alternateDisplayEnabled = false;

        [SerializeField]
        private GameObject mainDisplay;
        [SerializeField]
        private GameObject alternateDisplay;

        private float curDistance;
        /// <summary>
        /// Threshold for hiding; the comparison is strict, so at exactly 20 units the arrow is
        /// hidden.
        /// </summary>
        private float minDistance = 20;

        void Start()
        {
            // Only one display is active, matching the branch that SetVisible and SetupArrow take.
            mainDisplay.SetActive(!alternateDisplayEnabled);
            alternateDisplay.SetActive(alternateDisplayEnabled);

            if (canvasGroup == null)
            {
                canvasGroup = this.GetComponentInChildren<CanvasGroup>();
            }

            if (rend == null)
            {
                rend = this.GetComponentInChildren<Renderer>();
            }

            myTransform = this.transform;
            myTransform.position = Vector3.zero;
        }

        void LateUpdate()
        {
            if (started)
            {
                // Pins the arrow to its parent's origin every frame, so only LookAt changes it;
                // rotation is its sole output.
                if (myTransform.localPosition != Vector3.zero)
                {
                    myTransform.localPosition = Vector3.zero;
                }

                // Runs before the null check below; a destroyed Unity object compares equal to
                // null, so losing the target removes the arrow.
                DestroyCheck();

                if (target != null)
                {
                    ArrowDisplay();
                }
            }
        }

        private void OnDestroy()
        {
            // Requires a RadarManager on this object or an ancestor, or this call fails.
            transform.GetComponentInParent<RadarManager>().RemoveArrowObject(this.gameObject);
        }

        private void DestroyCheck()
        {
            if (target == null)
            {
                Destroy(this.gameObject);
            }
        }

        private void ArrowDisplay()
        {
            if (target.activeInHierarchy)
            {
                curDistance = Vector3.Distance(this.transform.position, target.transform.position);

                // Example: a target 25 units away shows the arrow and turns it; at 15 units it is
                // hidden.
                if (curDistance > minDistance)
                {
                    SetVisible(true);

                    this.transform.LookAt(target.transform);
                }
                else
                {
                    SetVisible(false);
                }
            }
            else
            {
                SetVisible(false);
            }
        }

        private void SetVisible(bool visible)
        {
            if (alternateDisplayEnabled)
            {
                rend.enabled = visible;
            }
            else
            {
                canvasGroup.alpha = visible ? 1 : 0;
            }
        }

        public void SetupArrow(GameObject target)
        {
            this.target = target;
            // Until this flag is set, LateUpdate does nothing.
            started = true;

            NetworkMountManager NMM = this.target.GetComponent<NetworkMountManager>();
            if (NMM != null)
            {
                GAPlayer player = GA.Network.PhotonNetwork.Instance.LocalRoom.GetPlayer(NMM.PeerID) as GAPlayer;
                if (player != null)
                {
                    if (alternateDisplayEnabled)
                    {
                        Color c = rend.material.GetColor(TINT_COLOR_PARAM);
                        Color newC = PlayerColor.FindScene().GetColor(player.BattleId);
                        // Only the RGB comes from the player color; the material's existing alpha
                        // is kept.
                        newC.a = c.a;
                        rend.material.SetColor(TINT_COLOR_PARAM, newC);
                    }
                    else
                    {
                        Image img = this.GetComponentInChildren<Image>();
                        if (img != null)
                        {
                            img.color = PlayerColor.FindScene().GetColor(player.BattleId);
                        }
                        else
                        {
                            Debug.LogError("ArrowObject.SetupArrow: Could not fine Image Sprite");
                        }
                    }
                }
            }
        }
    }
}
