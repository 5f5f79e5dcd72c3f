/*
 * Lets an animation event play a DoozyUI sound by ID, honouring the global sound-on setting.
 */
using UnityEngine;
using DoozyUI;

public class DoozyPlaySoundFromAnimation : MonoBehaviour
{
    
    public void Play(string soundID)
    {
        UIAnimator.PlaySound(string.Empty);
        UIAnimator.PlaySound(soundID, UIManager.isSoundOn);
    }
}
