// PlayMaker (working replacement): the standard action CallMethod: calls a method of a behaviour by name, with its parameters.
namespace HutongGames.PlayMaker.Actions
{
    public class CallMethod : FsmStateAction
    {
        public UnityEngine.MonoBehaviour behaviour;
        public string methodName;
        public object[] parameters = new object[0];

        public override void OnEnter()
        {
            var types = System.Array.ConvertAll(parameters, p => p.GetType());
            behaviour.GetType().GetMethod(methodName, types).Invoke(behaviour, parameters);
            Finish();
        }
    }
}
