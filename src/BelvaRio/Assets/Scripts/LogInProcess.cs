/*
 * Drives the startup sequence once a SOCIAL_LOGIN_COMPLETE notification arrives, starting two
 * coroutines side by side. One authenticates with GameSparks, and the other fetches four data
 * sets, but only after authentication has set connectedAndLoggedIn. Each data set is a Retreiver
 * whose startMethod sends a request and whose responseMethod records Complete or Failed; a
 * once-per-second loop restarts retrievers that are unstarted, failed or timed out. When all are
 * Complete the client version is checked, and after completeDelay LoginResult either stores the
 * account type and posts success, or shows a try-again popup wired to TryAgain. If 60 seconds pass
 * before the loop finishes, logs are sent, GameSparks is reset and the SplashLogin scene is
 * reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prirofen.Gamesparks.Modules.Inventory;
using DoozyUI;
using System;
using GameSparks.Core;
using UnityEngine.UI;
using GameSparks.Api;
using Prirofen.Gamesparks.Modules.Player;
using Prirofen.Gamesparks.Modules.MetaCloud;
using Prirofen.Gamesparks.Modules.Api.Attributes;
using System.Linq;
using GA;
using GA.UI;
using GA.Social;
using I2.Loc;
using Prirofen.Social.Platform;

public class LoginProcess : MonoBase
{
    /// <summary>
    /// Tracks one data request: startMethod sends it, responseMethod stores the outcome in state,
    /// and the polling loop uses ticks as a per-second timeout measured from the last start.
    /// </summary>
    public class Retreiver
    {
        public DataRetrieveState state;
        /// <summary>
        /// Counts failed responses, capped at totalAttemptsBeforeFail.
        /// </summary>
        public int attempts = 0;
        /// <summary>
        /// Seconds of polling since the last startMethod call; reset to 0 on each restart and
        /// compared with totalAttemptsBeforeFail.
        /// </summary>
        public int ticks = 0;
        public Action startMethod;
        public Action completeMethod;
        public Action<LogEventResponse> responseMethod;
    }
    /// <summary>
    /// None and Failed make the polling loop call startMethod again; only Complete counts toward
    /// finishing.
    /// </summary>
    public enum DataRetrieveState
    {
        None,
        Retrieving,
        Failed,
        Complete
    }

    /// <summary>
    /// These values are stored under the gs_account_type preference and matched in StartLogin; a
    /// value with no case there, such as ACCOUNT_TYPE_WC, falls through to device login.
    /// </summary>
    public const string ACCOUNT_TYPE_DEVICE = "deviceaccount";
    public const string ACCOUNT_TYPE_GS = "gsaccount";
    public const string ACCOUNT_TYPE_FB = "fbaccount";
    public const string ACCOUNT_TYPE_GP = "gpaccount";
    public const string ACCOUNT_TYPE_GC = "gcaccount";
	public const string ACCOUNT_TYPE_WC = "wechataccount";

    public string nextScene;
    public string tutorialScene;
    public bool enableTutorial;

    /// <summary>
    /// Read from preferences when login starts and written back only by a successful LoginResult,
    /// so the next launch takes the same login path.
    /// </summary>
    private string authenticatingAs;

    [HideInInspector]
    public bool done = false;
    /// <summary>
    /// Set by OnLogin on success; the retrieval loop sends no requests until it is true.
    /// </summary>
    private bool connectedAndLoggedIn = false;
    /// <summary>
    /// Marks that a device login was sent, so a later failure retries device login after a delay
    /// instead of falling back to it immediately.
    /// </summary>
    private bool deviceLoginSent = false;

    public GA.SplashLoading loading;

    private bool hasInitialized;

    /// <summary>
    /// Used twice: as the number of one-second polls a request may stay unanswered before it is
    /// marked Failed, and as the cap on each retriever's attempts.
    /// </summary>
    public int totalAttemptsBeforeFail = 10;
    /// <summary>
    /// Seconds between device login retries after a failed device login.
    /// </summary>
    public float reconnectAttemptTime = 20;

    /// <summary>
    /// Seconds waited after retrieval ends before LoginResult runs.
    /// </summary>
    public float completeDelay = 4;
    public List<Retreiver> retrieveList = new List<Retreiver>();
    protected override void Start()
    {
        base.Start();
        
        // The listener is registered before SimpleLogin is called, and Init is reached only
        // through the SOCIAL_LOGIN_COMPLETE notification.
        AddListener("SOCIAL_LOGIN_COMPLETE", InitEvent);
        GA.Social.SocialPlayerHelper.SimpleLogin(null);
        loading = this.GetComponent<SplashLoading>();

        Trace.Instance.SetTraceMode(traceMode.kLog);
        Trace.Instance.Log(traceType.kInformation, "login_process", "Monobehaviour Start");
    }
  
    public void InitEvent(EventInfo info)
  {
     Init();
     loading.currentLoadingStep = SplashLoadingType.kInit;
  }

    /// <summary>
    /// Guarded by hasInitialized, so a repeated SOCIAL_LOGIN_COMPLETE event neither adds a second
    /// set of retrievers nor starts the coroutines twice.
    /// </summary>
    public void Init()
    {
        if (hasInitialized)
        {
            return;
        }

        Debug.Log("LoginProcess.Init : Initializing login system and data retrieval");
        Trace.Instance.Log(traceType.kInformation, "login_process", "Initializing");

        // The polling loop starts these four retrievers in this list order on its first pass after
        // login.
        retrieveList.Add(CreatePlayerBundleRetrieve());
        retrieveList.Add(CreateMountCollectionRetrieve());
        retrieveList.Add(CreateApiKeyRetrieve());
        retrieveList.Add(CreateMetaCloudRetrieve());

        StartCoroutine(DataRetrievalProcess());
        StartCoroutine(StartLogin());

        hasInitialized = true;
    }

    /// <summary>
    /// Polls every half second until GameSparks reports it is available, then picks a login route
    /// from the stored account type; every route reports back through OnLogin.
    /// </summary>
    public IEnumerator StartLogin() {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Start login coroutine");
        Notification.Post("CONNECT_CONNECTING");
        while (!GS.Available)
        {
            yield return new WaitForSeconds(0.5f);
        }
        authenticatingAs = PlayerPrefs.GetString("gs_account_type");

        switch (authenticatingAs)
        {
            // Google Play Games
            case ACCOUNT_TYPE_GP:
                SocialPlayerHelper.Login(OnLogin);
                break;
            case ACCOUNT_TYPE_GC:
                SocialPlayerHelper.Login(OnLogin);
                break;
            case ACCOUNT_TYPE_FB:
                SocialManager.Get.Login(OnLogin);
                break;
            case ACCOUNT_TYPE_GS:
                LoginViaGSAccount();
                break;
            case ACCOUNT_TYPE_DEVICE:
                LoginViaDevice();
                break;
            // An empty preference, as GetString returns when the key was never set, and any
            // unmatched type both use device login.
            default:
                LoginViaDevice();
                break;
        }
    }

    /// <summary>
    /// LoginResult assigns this to GameManager.tryAgainCallback; it reruns only the login
    /// coroutine.
    /// </summary>
    public void TryAgain()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "TryAgain()");
        StartCoroutine(StartLogin());
    }

 
    
    /// <summary>
    /// Polls once per second. The 60-second deadline is set once before the loop, and in both
    /// branches its expiry sends logs, resets GameSparks and reloads the SplashLogin scene.
    /// Retrievers are driven only after OnLogin has set connectedAndLoggedIn.
    /// </summary>
    public IEnumerator DataRetrievalProcess() {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Starting DataRetrieval Process");
        yield return new WaitForSeconds(1.0f);

        bool loop = true;

        float endReportLogTime = Time.time + 60.0f;

        while (loop)
        {
            
            yield return new WaitForSeconds(1.0f);

            if (!connectedAndLoggedIn)
            {
                if(Time.time > endReportLogTime)
                {
                    Trace.Instance.Log(traceType.kInformation, "login_process", "Spent 1 minute doing login processes, sending logs");
                    Trace.Instance.SendLog();

                    endReportLogTime = Time.time + 60.0f;
                    GS.Instance.Reset();
                    SceneManager.LoadScene("SplashLogin");
                }
            }
            else
            {
                if (Time.time > endReportLogTime)
                {
                    Trace.Instance.Log(traceType.kInformation, "login_process", "Spent 1 minute doing login processes, sending logs");
                    Trace.Instance.SendLog();

                    endReportLogTime = Time.time + 60.0f;
                    GS.Instance.Reset();
                    SceneManager.LoadScene("SplashLogin");
                }

                // complete starts true and is ANDed with each retriever's state as it stood at the
                // start of that retriever's iteration, so a retriever restarted in this pass keeps
                // the loop running.
                bool complete = true;
                foreach (Retreiver r in retrieveList)
                {
                    complete = (r.state == DataRetrieveState.Complete && complete) ? true : false;

                    // Failed and never-started retrievers are sent again and their tick count
                    // reset.
                    if (r.state == DataRetrieveState.Failed)
                    {
                        r.startMethod();
                        r.ticks = 0;
                    }
                    if (r.state == DataRetrieveState.None)
                    {
                        r.startMethod();
                        r.ticks = 0;
                    }
                    // Example with totalAttemptsBeforeFail 10: a request started on one pass
                    // leaves ticks at 1, and eleven passes later the check sees 11 > 10 and marks
                    // it Failed. The next pass re-sends it, so an unanswered request repeats about
                    // every twelve seconds.
                    if (r.ticks > totalAttemptsBeforeFail && r.state != DataRetrieveState.Complete)
                    {
                        r.state = DataRetrieveState.Failed;
                    }
                    r.ticks++;
               
                }


                // The loop ends only when every retriever is Complete, so done is true on exit.
                done = complete;
                
                loop = !complete;
            }
        }

        Trace.Instance.Log(traceType.kInformation, "login_process", "Retrieved all data");

        // An outdated client clears done, so LoginResult shows the disconnect popup as well as the
        // update prompt.
        if (!MonoSingleton<GameSparksMonitor>.Get.IsClientVersionValid)
        {
            done = false;
            UIManager.ShowNotification("PopupUpdateClient");
            Trace.Instance.Log(traceType.kInformation, "login_process", "Client is out of date");
        
        }
        else {
            Trace.Instance.SetTraceMode(traceMode.kConsole);
          
        }

        yield return new WaitForSeconds(completeDelay);
        LoginResult(done);
    }

    /// <summary>
    /// On failure, shows the disconnect popup both as a DoozyHelper modal and as a UIManager
    /// notification, hooks TryAgain as the retry callback and sends logs. On success, stores the
    /// account type and posts CONNECT_LOGINSUCCESS.
    /// </summary>
    private void LoginResult(bool connected)
    {
        Debug.Log("Login Result is " + connected);
        Trace.Instance.Log(traceType.kInformation, "login_process", "Checking Login Result " + connected);
        if (!connected)
        {
            Debug.Log("Showing from LoginResult");
            MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupDisconnectTryAgain");
            UIManager.ShowNotification("PopupDisconnectTryAgain");
            MonoSingleton<GameManager>.Get.tryAgainCallback = TryAgain;

            Trace.Instance.SendLog();

            return;
        }
        else
        {
            Trace.Instance.Log(traceType.kInformation, "login_process", "Successfully logged in");
            PlayerPrefs.SetString("gs_account_type", authenticatingAs);
            Notification.Post("CONNECT_LOGINSUCCESS");
            // INSTALL is posted only while the metric_installed preference is absent, and that key
            // is written right after, so it fires once per stored preferences.
            if(!PlayerPrefs.HasKey("metric_installed"))
            {
                Notification.Post("INSTALL");
                PlayerPrefs.SetString("metric_installed", "true");
            }
       
        }
    }

    /// <summary>
    /// Sends GSAccount's display name as the device ID, and sets deviceLoginSent before the request
    /// so that a failure reported to OnLogin is treated as a device failure.
    /// </summary>
    void LoginViaDevice()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Logging in as Device");
        String deviceId = GSAccount.GetDisplayName();
        deviceLoginSent = true;
        Debug.Log("Logging in as Device ");
        GSAccount.LoginWithDeviceID(deviceId, OnLogin);
    }

    /// <summary>
    /// On success, unblocks the retrieval loop. On failure, a device login is retried after
    /// reconnectAttemptTime seconds, while a failed social or account login falls back to device
    /// login at once. Device retries repeat until one succeeds or the 60-second reload in
    /// DataRetrievalProcess fires.
    /// </summary>
    void OnLogin(bool connected)
    {
        Debug.LogFormat("LoginProcess.OnLogin: Logged in {0}", connected);
        if (connected)
        {
           
            connectedAndLoggedIn = true;
            loading.currentLoadingStep = SplashLoadingType.kLogin;
        }
        else if (deviceLoginSent) {
            StartCoroutine(RetryDeviceLogin());
        }
        else {
            LoginViaDevice();
        }
        Trace.Instance.Log(traceType.kInformation, "login_process", "OnLogin status " + connected);
    }

    private IEnumerator RetryDeviceLogin()
    {
        yield return new WaitForSeconds(reconnectAttemptTime);
        LoginViaDevice();
    }

    void LoginViaGSAccount()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Loggin in with an account");
        GSAccount.LoginWithGSAccount(GSAccount.GetAccountName(), GSAccount.GetPasword(), OnLogin, true);
    }

    /// <summary>
    /// startMethod reads r.responseMethod only when it runs, so assigning responseMethod after it
    /// works. Transport errors and any status other than SUCCESS, compared after ToUpper so case is
    /// ignored, mark the retriever Failed; otherwise the meta_data block is imported into
    /// MetaCloud.
    /// </summary>
    public Retreiver CreateMetaCloudRetrieve()
    {
        Retreiver r = new Retreiver();
        Trace.Instance.Log(traceType.kInformation, "login_process", "Creating data retrieval MetaCloud");
        r.startMethod = delegate
        {
            
            GSAccount.RetrieveMetaDataBundle(r.responseMethod);
            r.state = DataRetrieveState.Retrieving;
        };

        r.responseMethod = delegate (LogEventResponse response)
        {
            Trace.Instance.Log(traceType.kInformation, "login_process", "return data on MetaCloud " + (response.HasErrors ? response.Errors.JSON : "No Errors"));
            if (response.HasErrors)
            {
                Debug.Log("response method for metadata has errors");
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                return;
            }

            string status = response.ScriptData.GetString("status").ToUpper();
            if (!status.Equals("SUCCESS"))
            {
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                Debug.Log(status);
                return;
            }


            r.state = DataRetrieveState.Complete;
            GA.MetaCloud.ImportMetaData(response.ScriptData.GetGSData("meta_data"));
            // Every successful retriever overwrites GameManager.metaVersion, so the value from
            // whichever response arrives last is kept.
            MonoSingleton<GameManager>.Get.metaVersion = response.ScriptData.GetString("meta_version");
            loading.currentLoadingStep = SplashLoadingType.kRetrieveMetaCloud;

        };
        return r;
    }

    /// <summary>
    /// Same pattern as the MetaCloud retriever; on success the key_list data is passed to
    /// ApiKeyLibrary as JSON together with the build code from GameManager.
    /// </summary>
    public Retreiver CreateApiKeyRetrieve()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Creating data retrieval ApiKeyLib");
        Retreiver r = new Retreiver();
        r.startMethod = delegate
        {
            GSAccount.RetrieveApiKeys(r.responseMethod);
            r.state = DataRetrieveState.Retrieving;
        };

        r.responseMethod = delegate (LogEventResponse response)
        {

            Trace.Instance.Log(traceType.kInformation, "login_process",  "return data on apikeylib " + (response.HasErrors ? response.Errors.JSON : "No Errors"));
            if (response.HasErrors)
            {
                Debug.Log("response method for apikey has errors");
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                return;
            }

            string status = response.ScriptData.GetString("status").ToUpper();
            if (!status.Equals("SUCCESS"))
            {
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                Debug.Log(status);
                return;
            }

            r.state = DataRetrieveState.Complete;
            MonoSingleton<ApiKeyLibrary>.Get.ImportKeyList(MonoSingleton<GameManager>.Get.GetBuildCode(), response.ScriptData.GetGSData("key_list").JSON);
            MonoSingleton<GameManager>.Get.metaVersion = response.ScriptData.GetString("meta_version");
            loading.currentLoadingStep = SplashLoadingType.kRetrieveApiKey;

        };
        return r;
    }

    /// <summary>
    /// Same pattern, but the request goes through PlayerCloud.UpdatePlayerMountLevelData, and
    /// success imports nothing beyond meta_version.
    /// </summary>
    public Retreiver CreateMountCollectionRetrieve()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Creating data retrieval Mount Collection");
        Retreiver r = new Retreiver();
        r.startMethod = delegate
        {
            GA.PlayerCloud.UpdatePlayerMountLevelData(r.responseMethod);
            r.state = DataRetrieveState.Retrieving;
        };

        r.responseMethod = delegate (LogEventResponse response)
        {
            Trace.Instance.Log(traceType.kInformation, "login_process", "return data on MountCollection " + (response.HasErrors ? response.Errors.JSON : "No Errors"));
            if (response.HasErrors)
            {
                Debug.Log("response method for playerbundle has errors");
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                return;
            }

            // A missing status key becomes an empty string, which fails the SUCCESS check and
            // marks the retriever Failed.
            string status = response.ScriptData.ContainsKey("status") ? response.ScriptData.GetString("status").ToUpper() : string.Empty;
            if (!status.Equals("SUCCESS"))
            {
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                Debug.Log(status);
                return;
            }

            r.state = DataRetrieveState.Complete;
            MonoSingleton<GameManager>.Get.metaVersion = response.ScriptData.GetString("meta_version");


            loading.currentLoadingStep = SplashLoadingType.kRetrieveMountCollection;

        };
        return r;
    }
    /// <summary>
    /// Registered first in Init. On success it stores photon_region under the pserver_region
    /// preference and passes the whole response to the player cloud import before marking the
    /// retriever Complete.
    /// </summary>
    public Retreiver CreatePlayerBundleRetrieve()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Creating data retrieval Player Data Bundle");
        Retreiver r = new Retreiver();
        r.startMethod = delegate
        {
            GSAccount.RetrievePlayerDataBundle(r.responseMethod);
            r.state = DataRetrieveState.Retrieving;
        };

        r.responseMethod = delegate (LogEventResponse response)
        {
            Trace.Instance.Log(traceType.kInformation, "login_process", "return data on Player Bundle " + (response.HasErrors?response.Errors.JSON:"No Errors"));
            if(response.HasErrors)
            {
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                return;
            }

            string status = response.ScriptData.GetString("status").ToUpper();
            if (!status.Equals("SUCCESS"))
            {
                r.state = DataRetrieveState.Failed;
                if (r.attempts < totalAttemptsBeforeFail)
                {
                    r.attempts++;
                }
                Debug.Log(status);
                return;
            }

            string region = response.ScriptData.GetString("photon_region");
            PlayerPrefs.SetString("pserver_region", region);
            if (region == null || region.Length == 0)
            {
                PlayerPrefs.SetString("pserver_region", region);
            }
            MonoSingleton<GameManager>.Get.metaVersion = response.ScriptData.GetString("meta_version");
            MonoSingleton<GameManager>.Get.playerCloud.ImportEntirePackage(response);

            r.state = DataRetrieveState.Complete;
           
            loading.currentLoadingStep = SplashLoadingType.kRetrievePlayerBundle;
        };
        return r;
    }


    /// <summary>
    /// Completes when the source holding the first global localization source receives an update
    /// from Google, not when a request returns, so no responseMethod is set. The captured waiting
    /// flag lets a restart after a timeout mark it Retrieving again without subscribing a second
    /// handler. GlobalSources must hold at least one entry.
    /// </summary>
    public Retreiver CreateI2LocalizationCheck()
    {
        Trace.Instance.Log(traceType.kInformation, "login_process", "Creating data retrieval for i2 localization check");
        Retreiver r = new Retreiver();
        bool waiting = false;
        r.startMethod = delegate
        {
           Debug.Log("Starting i2 waiter");
           r.state = DataRetrieveState.Retrieving;
            if (!waiting)
            {
                Debug.Log("Global sources " + LocalizationManager.GlobalSources.Length);
                LanguageSource ls = LocalizationManager.GetSourceContaining(LocalizationManager.GlobalSources[0]);
                Debug.Log("added listener i2 waiter");
                waiting = true;
                ls.Event_OnSourceUpdateFromGoogle += (ls_) =>
                {
                    Debug.Log(ls_.ToString());
                    Debug.Log("i2 call back complete");
                    r.state = DataRetrieveState.Complete;
                };
            }
        };
       
        return r;
    }
}
