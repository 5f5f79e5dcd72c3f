/*
 * PlayMaker action that plays the named Master Audio sound and finishes at once, without waiting
 * for the sound to end.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using DarkTonic.MasterAudio;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GA")]
    [Tooltip("Play a sound from Master Audio")]
	public class PlayMasterAudioSound : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The Sound File's name")]
        public string soundName;


        public override void Reset()
		{
			soundName = string.Empty;
		}
		
		public override void OnEnter()
		{
            MasterAudio.PlaySound(soundName);
            Finish();
		}


	}
}
