// Unity's immediate-mode GUI (plain stand-in): labels drawn in OnGUI are kept for the frame (UnityStandIn.GuiLog); a button is pressed only by UnityStandIn.GuiLog.Press.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { UnityStandIn.GuiLog.Labels.Add(text); }

        /// <summary>No GUI is drawn here: the button is pressed only once after UnityStandIn.GuiLog.Press(text).</summary>
        public static bool Button(Rect position, string text) { return UnityStandIn.GuiLog.Pressed.Remove(text); }
    }
}

namespace UnityStandIn
{
    /// <summary>The labels that OnGUI drew in the last frame.</summary>
    public static class GuiLog
    {
        public static readonly List<string> Labels = new List<string>();
        internal static readonly HashSet<string> Pressed = new HashSet<string>();

        static GuiLog() { Engine.Resetting += Pressed.Clear; }

        /// <summary>The next GUI.Button with this text returns true, once.</summary>
        public static void Press(string text) { Pressed.Add(text); }
    }
}
