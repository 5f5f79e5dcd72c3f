/*
 * Thirty seconds after the main menu scene loads, posts the ACTIVESHUTDOWN event. This same
 * component handles that event by asking the Android Java layer to finish each class in a fixed
 * list of third-party SDK activity names. Start registers the handler, OnLevelWasLoaded arms the
 * timer, and Update logs a once-per-second countdown and fires the event when time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GA;

public class ActivityShutdown : MonoBase {

    bool timer;
    float endTIme;
    float countTime;

    /// <summary>
    /// Fully qualified Java class names. One video player entry appears twice, so it is attempted
    /// twice.
    /// </summary>
    List<string> activities = new List<string>(new string[] {"com.heyzap.sdk.ads.MediationTestActivity", "com.heyzap.sdk.ads.HeyzapInterstitialActivity", "com.heyzap.sdk.ads.HeyzapIncentivizedActivity",
                                "com.fyber.unity.ads.OfferWallUnityActivity","com.everyplay.Everyplay.view.EveryplaySocialActivity","com.everyplay.Everyplay.view.videoplayer.EveryplayVideoPlayerActivity",
                                "com.everyplay.Everyplay.view.EveryplayTextInputActivity","com.everyplay.Everyplay.view.videoplayer.EveryplayVideoPlayerActivity","com.everyplay.Everyplay.view.videoplayer.EveryplayVideoEditorActivity",
                                "com.everyplay.Everyplay.view.EveryplaySharingModalActivity","com.everyplay.Everyplay.view.browser.EveryplayBrowserActivity","com.everyplay.Everyplay.view.auth.EveryplayAuthActivity","com.everyplay.Everyplay.view.auth.EveryplayAddConnectionActivity",
                                "com.everyplay.Everyplay.communication.socialnetworks.EveryplayFacebook"});
    /// <summary>
    /// Only feeds the countdown log text. It is never reset, so a later main menu load keeps
    /// counting down from where it stopped.
    /// </summary>
    int count = 30;

    void Start()
    {
        AddListener("ACTIVESHUTDOWN", ShutdownActivities);
        Application.runInBackground = true;
    }

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("Scene that was loaded is " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Scenes.MAIN_MENU)
        {
            timer = true;
            // Re-arms on every main menu load, moving the deadline to 30 seconds after the latest
            // load.
            endTIme = Time.time + 30;
        }
    }

    void Update()
    {
        if (timer)
        {
            // countTime starts at 0, so the first log line appears on the first armed frame and
            // then once per second.
            if(Time.time > countTime)
            {
                countTime = Time.time + 1.0f;
                Debug.Log("CountDown " + count--);
            }

            if (Time.time > endTIme)
            {
                Debug.Log("Shutting activity experiment");
                Notification.Post("ACTIVESHUTDOWN");
                // Disarming stops repeat posts until the main menu loads again.
                timer = false;
            }
        }
    }

    IEnumerator TimeShutdown()
    {
        Debug.Log("Shutting activity timer");
        int x = 0;
        while (x < 30)
        {
            yield return new WaitForSeconds(1f);
            x++;
            Debug.Log("waiting x seconds " + x);
        }
        Debug.Log("Shutting activity experiment");
        Notification.Post("ACTIVESHUTDOWN");
    }

    void ShutdownActivities(EventInfo info)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The current Unity activity is passed as the argument to each class's static finish call.
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        foreach ( string activityName in activities)
        {
            // A class missing from the build, or one without a matching static finish, throws on
            // the Java side; the catch logs it and moves on to the next name.
            try
            {
                Debug.Log("Trying to get activitiy " + activityName);
                AndroidJavaClass activity = new AndroidJavaClass(activityName);
                Debug.Log("Trying to shutdown activitiy " + activityName);
                activity.CallStatic("finish", currentActivity);
            }
            catch
            {
                Debug.Log("catch fail on shutting down activity " + activityName);
            }
        }
    }
}
