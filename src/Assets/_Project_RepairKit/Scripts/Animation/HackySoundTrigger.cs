/*
 * On entering an animator state, finds the MountRoot-tagged root for the animator's transform and
 * keeps it in root.
 */
using UnityEngine;
using GA;
public class HackySoundTrigger : StateMachineBehaviour
{
    Transform root;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindRoot.GetRootByTag("MountRoot", animator.transform, out root);
    }
}
