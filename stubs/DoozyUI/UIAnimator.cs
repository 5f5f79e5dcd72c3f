// DoozyUI (working replacement): UI sounds, played only while Doozy's sound is on; a sound here is a printed line.
using UnityEngine;

namespace DoozyUI
{
    public static class UIAnimator
    {
        public static void PlaySound(string soundName, bool soundEnabled = true)
        {
            if (!soundEnabled || string.IsNullOrEmpty(soundName)) return;
            Debug.Log("[DoozyUI] PlaySound " + soundName);
        }
    }
}
