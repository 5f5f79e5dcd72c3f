/*
 * Persistent singleton that holds global settings and services. Start keeps it across scene loads,
 * sets the language and creates the player cloud. It also starts a one-second broadcast, reads the
 * build date, stops the screen from sleeping, and registers a JSON-RPC handler that logs incoming
 * version data. At runtime it posts ON_TOUCH on each primary mouse press. It destroys itself when
 * SplashDev is the active scene after a load, and shuts down the trace service on quit.
 */
using UnityEngine;
using System.Collections;
using DarkArtsStudios.ScreenshotCreator.Runtime;
using Prirofen.BuildTools;
using Prirofen.JsonRpc;
using PriraBex.JsonData;



public class GameManager : MonoSingleton<GameManager>
{
    bool hide = false;

    void OnGUI()
    {
        // Five simultaneous touches or the H key set hide, and nothing in this class clears it
        // again.
        if (Input.touchCount == 5 || Input.GetKeyDown(KeyCode.H))
        {
            hide = true;
        }

        if (!hide)
        {
           
        }

    }

    
    public ProductionInfo prodInfo;
    public LanguageSettings languageSettings;
    public GA.PlayerCloud playerCloud;
    public CurrencyData currencyData;
    public GA.IconResource iconData;

    public GA.Analytic.AnalyticManager analyticManager;
    public AdsNetworkManager adsNetwork;

    public GA.GlobalClientSettings globalSettings;

    public System.Action tryAgainCallback;

    public string serverVersion = "0.0.0";
    public string metaVersion = "0.0.0";

    public string clientVersion {
        get { return Application.version; }
    }

    public string BuildDateText { get; private set; }

    public JsonRpcManager JsonRpc { get; private set; }

    static System.Action<VersionData> onVersionData;

    protected override void Start()
    {
        // The singleton base runs first, before the object is marked to survive scene loads.
        base.Start();

        DontDestroyOnLoad(gameObject);

        LanguageSettings.SetLanguage();

        playerCloud = new GA.PlayerCloud();
        StartCoroutine(OneSecondUpdate());

        BuildData build = BuildData.LoadResource();
        BuildDateText = build.GetDateText();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GA.Social.PushNotificationManager.gcmSenderID = prodInfo.gcmSenderID;
        JsonRpc = new JsonRpcManager();
        JsonRpc.AddHandler<VersionData>("version", (vd) => {
            Debug.LogFormat("{0}: {1}, {2}\n Region {3},Cloud {4}",
                vd.Name,
                vd.AppVersion,
                vd.EnvironmentVerion,
                vd.Region,
                vd.Cloud);
        });
    }

    void OnLevelWasLoaded(int level)
    {
        // Going back to SplashDev destroys this persistent object, which also ends the
        // OneSecondUpdate coroutine it runs.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SplashDev")
        {
            Destroy(gameObject);
        }

    }

    public string GetBuildCode()
    {
        return prodInfo.builtTypeCode;
    }

    public ProductionInfo.DevMode GetDevMode()
    {
        return prodInfo.devMode;
    }

    IEnumerator OneSecondUpdate()
    {
        while (true)
        {
            Notification.Post("ONE_SECOND");
            // The post comes before the wait, so the first ONE_SECOND is sent as soon as Start
            // launches the coroutine.
            yield return new WaitForSeconds(1F);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Notification.Post("ON_TOUCH");

        }
    }

    public void OnApplicationQuit()
    {
        GA.Trace.Instance.ShutDown();
        Debug.Log("GameManager : OnApplicationQuit");

    }

}
