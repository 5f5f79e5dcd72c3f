// Standard Assets CrossPlatformInput (plain stand-in): buttons and the pointer position read the stand-in's input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButton(string name) { return name == "Fire1" ? Input.GetMouseButton(0) : Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return name == "Fire1" ? Input.GetMouseButtonDown(0) : Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return name == "Fire1" ? Input.GetMouseButtonUp(0) : Input.GetButtonUp(name); }
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static Vector3 mousePosition { get { return Input.mousePosition; } }
    }
}
