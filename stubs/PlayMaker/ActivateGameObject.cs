// PlayMaker (working replacement): the standard action ActivateGameObject: activates or deactivates a GameObject.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class ActivateGameObject : FsmStateAction
    {
        public GameObject gameObject;
        public bool activate = true;

        public override void OnEnter()
        {
            gameObject.SetActive(activate);
            Finish();
        }
    }
}
