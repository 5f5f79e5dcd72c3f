// Unity engine stand-in (plain stand-in): one finger on the screen for the player and the tests (UnityStandIn.Engine.Swipe); Input.touchCount and Input.GetTouch answer from it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public static partial class Engine
    {
        sealed class HeldTouch
        {
            public GameObject target;
            public Vector2 from, to;
            public float seconds, start = -1f;
            public bool lifted;
            public Touch touch;
        }

        static HeldTouch heldTouch;

        internal static int TouchCount { get { return heldTouch != null && heldTouch.start >= 0f ? 1 : 0; } }
        internal static Touch CurrentTouch { get { return heldTouch.touch; } }

        /// <summary>On the next frame puts a finger down on <paramref name="target"/> at <paramref name="from"/>, moves it evenly to <paramref name="to"/> over <paramref name="seconds"/> and lifts it there; the target's pointer handlers get the down and the up.</summary>
        public static void Swipe(GameObject target, Vector2 from, Vector2 to, float seconds)
        {
            heldTouch = new HeldTouch { target = target, from = from, to = to, seconds = seconds };
        }

        static void UpdateTouch()
        {
            if (heldTouch == null) return;
            if (heldTouch.lifted)
            {
                heldTouch = null;
                return;
            }
            var data = new PointerEventData(EventSystem.current) { pointerPress = heldTouch.target, pointerEnter = heldTouch.target };
            if (heldTouch.start < 0f)
            {
                heldTouch.start = Time.time;
                heldTouch.touch = new Touch { position = heldTouch.from, phase = TouchPhase.Began, tapCount = 1 };
                data.position = data.pressPosition = heldTouch.from;
                foreach (var h in heldTouch.target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                return;
            }
            var t = heldTouch.seconds > 0f ? Mathf.Clamp01((Time.time - heldTouch.start) / heldTouch.seconds) : 1f;
            var position = Vector2.Lerp(heldTouch.from, heldTouch.to, t);
            heldTouch.touch = new Touch { position = position, deltaPosition = position - heldTouch.touch.position, phase = t < 1f ? TouchPhase.Moved : TouchPhase.Ended, tapCount = 1 };
            if (t < 1f) return;
            heldTouch.lifted = true;
            data.position = position;
            data.pressPosition = heldTouch.from;
            foreach (var h in heldTouch.target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        }
    }
}
