// CnControls (plain stand-in): the on-screen joystick reads the stand-in's input (WASD / arrow keys), with the game's own additions SimpleJoystick.Instance and isFingerOnJoystick.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
        public static float GetAxisRaw(string axisName) { return Input.GetAxisRaw(axisName); }
        public static bool GetButton(string buttonName) { return Input.GetButton(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
        public static bool GetButtonUp(string buttonName) { return Input.GetButtonUp(buttonName); }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public static SimpleJoystick Instance;

        public bool SnapsToFinger = true;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>True while a stick direction is held.</summary>
        public bool isFingerOnJoystick { get { return enabled && (Input.GetAxisRaw(HorizontalAxisName) != 0f || Input.GetAxisRaw(VerticalAxisName) != 0f); } }

        void Awake() { Instance = this; }
    }
}
