/*
 * Controls the Everyplay share UI object. Start turns the object on when nothing has been shared
 * and off when recording is disabled. The public methods open Everyplay, its sharing modal or the
 * last recording, and opening Everyplay also hides this object shortly afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace GA.Systems.Video
{
    
    public class EveryPlayControls : MonoBehaviour
    {
       public  Button shareButton;
       string url = "https://api.everyplay.com/search?type=video&game_id=YOUR_EVERYPLAY_GAME_ID&limit10&offset=0&sort=created_at:desc";
   
       private void Start()
       {
        
        if(MonoSingleton<EveryplayManager>.Get.shareState == ShareState.NotShared)
        {
            gameObject.SetActive(true);
        }

		// This check runs after the share-state check, so disabled recording always leaves the
		// object hidden.
		if(!EveryplayManager.RecordingEnabled)
		{
			gameObject.SetActive(false);
		}
       }

        public void ShowEveryplay()
        {
            Everyplay.Show();
            // The coroutine runs on this object and waits 0.5 seconds of scaled time, so the
            // object hides half a second after Everyplay opens; while Time.timeScale is 0, the
            // wait does not end.
            StartCoroutine(HideShareButton());
        }

        IEnumerator HideShareButton()
        {
            yield return new WaitForSeconds(.5f);
            gameObject.SetActive(false);
        }

        public void ShareVideo()
        {
            Everyplay.ShowSharingModal();
        }

        public void ShowLastReplay()
        {
            Everyplay.PlayLastRecording();
        }
   }
}
