/*
 * Starts Tune tracking once login succeeds, and records a session at start and on each resume.
 * OnLogin reads both keys from ApiKeyLibrary and initializes the SDK only when both are present.
 * It then calls Awake by hand to measure the first session, because Unity's own Awake call ran
 * while IsInitialized was still false. OnApplicationPause measures a session again when the app
 * comes back, that is, when pauseStatus is false.
 */
using UnityEngine;

public class AnalyticSystemTune : MonoBase {

    bool IsInitialized { get; set; }
	// Use this for initialization
	void Start () 
	{
        AddListener("CONNECT_LOGINSUCCESS", OnLogin);
	}
	
    void OnLogin(EventInfo info)
    {
        Debug.Log("Starting Tune Initialization");
        string advertisingConversionKey = MonoSingleton<ApiKeyLibrary>.Get.GetKey("tune_advertisement");
        string conversionKey = MonoSingleton<ApiKeyLibrary>.Get.GetKey("tune_conversion");

        if (string.IsNullOrEmpty(advertisingConversionKey) || string.IsNullOrEmpty(conversionKey))
        {
            Debug.Log("Tune unable to initialize do to missing keys");
            return;
        }

        TuneSDK.Tune.Init(advertisingConversionKey, conversionKey);
        IsInitialized = true;

        Debug.Log("Tune Initialized");

        Awake();
    }

    void Awake()
    {
        if (IsInitialized)
        {
            TuneSDK.Tune.MeasureSession();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (IsInitialized)
            {
                TuneSDK.Tune.MeasureSession();
            }
        }
    }
}
