// PlayMaker (working replacement): the standard action LoadLevel: loads a scene by name.
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
    public class LoadLevel : FsmStateAction
    {
        public string levelName;

        public override void OnEnter()
        {
            SceneManager.LoadScene(levelName);
            Finish();
        }
    }
}
