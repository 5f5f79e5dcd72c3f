// Stands in for UnityEngine.StateMachineBehaviour (plain stand-in): an animator state's script, never entered here.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
