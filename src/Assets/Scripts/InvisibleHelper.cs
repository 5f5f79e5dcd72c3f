/*
 * Swaps one body part's material while its root mount is on the Invisible layer. The owning local
 * player sees that part semi-transparent and every other client sees it fully transparent. The
 * cached original material comes back once the layer changes. Start must find the root and the
 * renderer before Update starts polling the layer each frame. BlinkStart lets an attack script
 * show a blink effect, but only while the part is hidden.
 */
using UnityEngine;
using GA.Db;

namespace GA
{
    public class InvisibleHelper : MonoBehaviour
    {
        [SerializeField]
        bool isAttackBlink;
        [SerializeField]
        bool isHide;

        Transform root;
        Renderer myRenderer;
        MountStats mountStats;

        Material originalMaterial;
        [SerializeField]
        Material matSemiTrans;
        [SerializeField]
        Material matTrans;

        // Use this for initialization
        void Start() {

            FindRoot.GetRootByTag("MountRoot", transform, out this.root);
            mountStats = root.GetComponent<MountStats>();

            myRenderer = GetComponent<Renderer>();
            originalMaterial = myRenderer.material;

            // Only the fully transparent material is required here; a missing semi-transparent
            // material is not checked.
            if (matTrans == null) throw new UnityException("Need set material");
        }

        // Update is called once per frame
        void Update() {
            // With isAttackBlink set, this part never polls the layer, so its material is never
            // swapped.
            if (!isAttackBlink) {
                InvisibleCheck();
            }
        }

        void InvisibleCheck() {

            if (root.gameObject.layer == LayerValues.Invisible) {
                // isHide records the current state, so the material is assigned only when the
                // state changes, not on every frame.
                if (isHide == false) {
                    isHide = true;
                    if (mountStats.networkMountManager.IsLocalPlayer) {
                        myRenderer.material = matSemiTrans;
                    }
                    else {
                        myRenderer.material = matTrans;
                    }
                }
            }
            else if (isHide) {
                isHide = false;
                myRenderer.material = originalMaterial;
            }
        }

        public void BlinkStart() {
            if (isHide) {
                ParticleGenerator.Instance.PlayAndRotate(ParticleType.WolfBlink, root);
            }
        }

    }
}
