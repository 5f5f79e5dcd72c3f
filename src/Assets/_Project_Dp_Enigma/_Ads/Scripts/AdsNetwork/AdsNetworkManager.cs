/*
 * Starts the ad SDK once the login-success event arrives and offers interstitial and
 * rewarded-video playback. Rewarded video waits for an ad to load, then either shows it or reports
 * a timeout to the caller.
 */
using UnityEngine;
using System.Collections;

public class AdsNetworkManager : MonoBase
{
    public enum AdsType
    {
        Interstitial, Video, Banner
    }

    public string skdKey;

    public bool testMediationSuit = false;

    public float videoAdTimeout = 10; 

    protected override void Start()
    {
        base.Start();
        AddListener("CONNECT_LOGINSUCCESS", LoggedIn);
    }

    public void LoggedIn(EventInfo info)
    {
        Init();
    }

    public void Init()
    {
        // The key from ApiKeyLibrary wins; the inspector field skdKey is only used when that key
        // is null or empty.
        string key = ApiKeyLibrary.Get.GetKey("heyzap");
        if (string.IsNullOrEmpty(key))
            key = skdKey;
        
        Heyzap.HeyzapAds.Start(key, 0);

        if (testMediationSuit)
            TestMediation();
    }

    public void PlayAd(AdsType adType)
    {
        // Shows an interstitial for every adType value.
        Heyzap.HZInterstitialAd.Show();

    }

    public void WatchVideoRewardAd(Heyzap.HZIncentivizedAd.AdDisplayListener callback)
    {
        StartCoroutine(ShowRewardVideoAd(callback));
    }

    public void TestMediation()
    {
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }

	IEnumerator ShowRewardVideoAd(Heyzap.HZIncentivizedAd.AdDisplayListener callback)
	{
        Debug.Log("IEnumerator show video ad");
        Heyzap.HZIncentivizedAd.Fetch();

        Heyzap.HZIncentivizedAd.SetDisplayListener(callback);

        //delay lenght in sec
        float timeOut = videoAdTimeout + Time.time;

        // Polls once per frame until an ad is available or videoAdTimeout seconds pass: with a
        // timeout of 10 started at time 5, it gives up at time 15.
        while (!Heyzap.HZIncentivizedAd.IsAvailable() && Time.time < timeOut)
        {
            yield return null;
        }

        if (Time.time >= timeOut)
        {
            NoAdsAvailable();

            if (callback != null)
            {
                // On timeout the caller receives the state timer_fail, and the listener is cleared
                // afterwards.
                callback.Invoke("timer_fail", string.Empty);
                Heyzap.HZIncentivizedAd.SetDisplayListener(null);
            } 
        }
        else
        {
            Heyzap.HZIncentivizedAd.Show();
        }

	}

    void NoAdsAvailable()
    {
        Debug.Log("No video ads timeout");
    } 
}
