// Unity's immediate-mode GUI (plain stand-in): labels drawn in OnGUI are kept for the frame (UnityStandIn.GuiLog).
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

        /// <summary>No GUI is drawn here: the button is never pressed.</summary>
        public static bool Button(Rect position, string text) { return false; }
    }
}

namespace UnityStandIn
{
    /// <summary>The labels that OnGUI drew in the last frame.</summary>
    public static class GuiLog
    {
        public static readonly List<string> Labels = new List<string>();
    }
}
