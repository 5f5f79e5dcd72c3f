// DoozyUI (working replacement): a trigger that runs its event when UIManager sends its game event.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UITrigger : MonoBehaviour
    {
        public string gameEvent;
        public UnityEvent onTriggerEvent = new UnityEvent();

        public void TriggerTheTrigger() { onTriggerEvent.Invoke(); }
    }
}
