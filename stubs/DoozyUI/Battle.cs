// DoozyUI (working replacement): the members the arena calls: the sound flag and UIAnimator sounds.
using UnityEngine;

namespace DoozyUI
{
    public static partial class UIManager
    {
        public static bool isSoundOn = true;
    }

    public static partial class UIAnimator
    {
        public static void PlaySound(string soundName) { PlaySound(soundName, UIManager.isSoundOn); }
        public static void PlaySound(string soundName, bool soundIsOn) { if (soundIsOn && !string.IsNullOrEmpty(soundName)) Debug.Log("[DoozyUI] sound " + soundName); }
    }
}
