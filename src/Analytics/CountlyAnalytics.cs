/*
 * Turns named game notifications into analytics records and sends them on to two sinks:
 * GameManager's analyticManager through SendAnalyticMessage, and the UnityAnalyticsManager
 * singleton's typed methods. Start registers one handler per notification key. Most handlers copy
 * their positional EventInfo arguments into a record, fill in the current free_for_all prestige
 * and gem and gold balances, and send it. Optional arguments fall back to defaults or to
 * ScreenTracker.currentScreen. Match-search timing passes between handlers through PlayerPrefs,
 * and ping samples build up in instance fields until MatchEndEvent reports them and resets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GA.Analytic;
using System.Text.RegularExpressions;

public class AnalyicEventTrigger : MonoBase
{
    /// <summary>
    /// The UA_ names are the keys passed to UnityAnalyticsManager. UA_CURRENCY_FLOW is also the bus
    /// key that CurrencyFlow is registered under in Start.
    /// </summary>
    public const string UA_CURRENCY_FLOW = "currency_flow";
    public const string UA_TUTORIAL = "tutorial";
    public const string UA_SCREEN = "screen";
    public const string UA_UPGRADE = "upgrade";
    public const string UA_AD = "ad";
    public const string UA_CHEST_CAPTURE = "chest_capture";
    public const string Home_Screen_Battle = "Home Screen - Battle";
    public const string Home_Screen_Beast_Log = "Home Screen - Beast Log";
    public const string Home_Screen_Chat = "Home Screen - Chat";
    public const string Home_Screen_Store = "Home Screen - Store";
    public const string Home_Screen_Leagues = "Home Screen - Leagues";
    public const string Settings_Screen = "Settings Screen";
    public const string Video_Share = "Video Share";
    public const string Arena_Information = "Arena Information";
    public const string Invite_Friends = "Invite Friends";

    /// <summary>
    /// The EVENT_ names are the message names given to analyticManager.SendAnalyticMessage. They
    /// often differ from the bus keys in Start: the CHEST_EARNED notification, for example, is
    /// reported as chest_capture.
    /// </summary>
    public const string EVENT_TEMPLATE = "template";
    public const string EVENT_INSTALL = "install";
    public const string EVENT_PROFILE = "profile";
    public const string EVENT_SESSION_START = "session_start";
    public const string EVENT_MATCH_BEGIN = "match_begin";
    public const string EVENT_MATCH_END = "match_end";
    public const string EVENT_MATCH_END_BASIC = "match_end_basic";
    public const string EVENT_MATCH_END_FIGHT = "match_end_fight";
    public const string EVENT_MATCH_END_MISC = "match_end_misc";
    public const string EVENT_MATCH_END_PING = "match_end_ping";
    public const string EVENT_PURCHASE_CASH = "store_purchase_cash";
    public const string EVENT_PURCHASE_GAME = "store_purchase_game";
    public const string EVENT_REWARD = "reward";
    public const string EVENT_UPGRADE = "upgrade";
    public const string EVENT_TUTORIAL = "tutorial";
    public const string EVENT_CHEST_OPEN = "chest_open";
    public const string EVENT_CHEST_SPEED = "chest_speed";
    public const string EVENT_CHEST_CAPTURE = "chest_capture";
    public const string EVENT_CHEST_CLAIM = "chest_claim";
    public const string EVENT_CHEST_CANCEL = "chest_cancel";
    public const string EVENT_SCREEN_CHANGE = "screen_change";
    public const string EVENT_SCREEN_FIRST = "screen_first";
    public const string EVENT_MATCH_SEARCH_CANCEL = "match_search_canceled";
    public const string EVENT_REPLAY_WATCHED = "replay_watched";
    public const string EVENT_REPLAY_SHARED = "replay_shared";

    private string PlayerID { get { return GA.PlayerCloud.GetPlayerID(); } }
    private string Version { get { return Application.version; } }
    private string Timestamp { get { return System.DateTime.UtcNow.ToString(); } }

    private int Test { get { return ReleaseState; } }

    //0 = LIVE, 1 = BETA, 2 = DEV
    public static int ReleaseState
    {
        // GetDevMode is read up to twice. Prod maps to 0, Beta maps to 1, and any other mode falls
        // through to 2.
        get
        {
            if (MonoSingleton<GameManager>.Get.GetDevMode() == ProductionInfo.DevMode.Prod)
            {
                return 0;
            }
            else if (MonoSingleton<GameManager>.Get.GetDevMode() == ProductionInfo.DevMode.Beta)
            {
                return 1;
            }

            return 2;
        }
    }



    /// <summary>
    /// The ping fields are filled by MatchPing and MatchPingAvg during a match, read by
    /// MatchEndEvent, and then put back to these starting values. lowPing starts at 1000 so that
    /// the first positive sample below it replaces it. If no such sample arrives, 1000 is what gets
    /// reported.
    /// </summary>
    private float avgPing = 0;
    private float highPing = 0;
    private float lowPing = 1000;

	// Use this for initialization
	protected override void Start () 
    {
        // base.Start runs before the listeners are added. Each AddListener ties a bus key to its
        // handler, and the key string is not always the same as the analytics name the handler
        // sends.
        base.Start();
        AddListener("INSTALL", new System.Action<EventInfo>(InstallEvent));
        AddListener("STORE_PURCHASE_GEMS", new System.Action<EventInfo>(store_purchase_cashEvent));
        AddListener("STORE_PURCHASE_ITEM", new System.Action<EventInfo>(store_purchase_gameEvent));
        AddListener("UPGRADE", new System.Action<EventInfo>(UpgradeEvent));
        AddListener("TUTORIAL_STEP", new System.Action<EventInfo>(TutorialEvent));
        AddListener("WINDOW_OPEN", new System.Action<EventInfo>(ScreenChangeEvent));
        AddListener("CONNECT_LOGINSUCCESS", new System.Action<EventInfo>(LoginEvent));
        AddListener("CHEST_EARNED", new System.Action<EventInfo>(ChestEarnedEvent));
        AddListener("CHEST_OPEN", new System.Action<EventInfo>(ChestOpenEvent));
        AddListener("CHEST_CLAIM", new System.Action<EventInfo>(ChestClaimEvent));
        AddListener("CHEST_CANCEL", new System.Action<EventInfo>(ChestCancelEvent));
        AddListener("chest_capture", new System.Action<EventInfo>(ChestCaptureEvent));
        AddListener(UA_CURRENCY_FLOW, new System.Action<EventInfo>(CurrencyFlow));
        AddListener("MATCH_END", new System.Action<EventInfo>(MatchEndEvent));
        AddListener("MATCH_BEGIN", new System.Action<EventInfo>(MatchBeginEvent));
        AddListener("MATCH_SEARCH_START", new System.Action<EventInfo>(MatchSearchStart));
        AddListener("MATCH_SEARCH_FOUND", new System.Action<EventInfo>(MatchSearchEnd));
        AddListener("MATCH_SEARCH_CANCEL", new System.Action<EventInfo>(MatchSearchCancel));
        AddListener("VIDEO_WATCH", new System.Action<EventInfo>(VideoReplayWatched));
        AddListener("VIDEO_SHARED", new System.Action<EventInfo>(VideoReplayShared));
        AddListener("MATCH_PING", new System.Action<EventInfo>(MatchPing));
        AddListener("MATCH_PING_AVG", new System.Action<EventInfo>(MatchPingAvg));
        AddListener("AD", new System.Action<EventInfo>(ADWatchedEvent));
    }

    void CurrencyFlow(EventInfo info)
    {
        var data = new AnalyticObjects.ua_currencyflow();
        // Argument 0 is a gem quantity. Zero is taken as a free grant and rewritten to 50 gems
        // earned from social-reward. Any other value, for example 30, is recorded as 30 gems used
        // on CHEST-SPEED-UP.
        data.quantity_gems = info.Get<int>(0);
        Debug.Log("currency-flow--->quantit-gems: " + data.quantity_gems);
        if (data.quantity_gems == 0)
        {
            data.quantity_gems = 50;
            data.flow = "earned";
            data.source = "social-reward";
        }
        else
        {
            data.flow = "used";
            data.source = "CHEST-SPEED-UP";
        }

        // The balances are read after the flow is chosen, so they show the wallet as it is at the
        // moment the event is handled.
        data.current_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        data.current_gems = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        data.current_gold = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);

        // This is the one currency-flow handler that sends the same ua_currencyflow record to both
        // sinks.
        MonoSingleton<UnityAnalyticsManager>.Get.CurrencyflowEvent(UA_CURRENCY_FLOW, data);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(UA_CURRENCY_FLOW, data);
    }

    void ChestCaptureEvent(EventInfo info)
    {
        var data = new AnalyticObjects.ua_chestCapture();
        // Arguments 0 and 1 must be strings giving the flow and the source. This record goes only
        // to UnityAnalyticsManager.
        data.flow = info.Get<string>(0);
        data.source = info.Get<string>(1);
        data.current_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        data.current_gems = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        data.current_gold = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        MonoSingleton<UnityAnalyticsManager>.Get.ChestCaptureEvent(UA_CHEST_CAPTURE, data);
    }



    void ADWatchedEvent(EventInfo info)
    {
        var data = new AnalyticObjects.ua_ad();
        data.ad_ticket = info.Get<string>(0);
        // Only the exact ticket "speed-up" gives source "Speed-up". Any other ticket, null
        // included, is tagged "ad-ticket".
        if (data.ad_ticket == "speed-up")
        {
            data.source = "Speed-up";
        }
        else
        {
            data.source = "ad-ticket";
        }
        Debug.Log("source-ad: " + data.source);
        Debug.Log("ad_ticket: " + data.ad_ticket);
        data.current_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        data.current_gems = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        data.current_gold = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        MonoSingleton<UnityAnalyticsManager>.Get.AdEvent(UA_AD, data);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(UA_AD, data);
    }

    void MatchSearchStart(EventInfo info)
    {
        // Time.unscaledTime is seconds since startup and ignores timeScale. Storing it in
        // PlayerPrefs lets MatchSearchEnd and MatchSearchCancel read it back.
        PlayerPrefs.SetFloat("match_search_start", Time.unscaledTime);

    }

    void MatchSearchEnd(EventInfo info)
    {
        // GetFloat returns 0 when no start was stored, so the elapsed value then equals the whole
        // unscaledTime.
        float start = PlayerPrefs.GetFloat("match_search_start");
        // Stores a duration, not a timestamp. A start of 120.5 found at 135.0 stores 14.5, and
        // MatchEndEvent later reads it as the search time.
        PlayerPrefs.SetFloat("match_search_found", Time.unscaledTime - start);

    }

    void MatchSearchCancel(EventInfo info)
    {
        // Uses the same start value as MatchSearchEnd, but the elapsed time is sent at once as
        // cancel_time and match_search_found is left as it was.
        float start = PlayerPrefs.GetFloat("match_search_start");
        AnalyticObjects.MatchSearchCanceled stats = new AnalyticObjects.MatchSearchCanceled();
        stats.cancel_time = Time.unscaledTime - start;

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_SEARCH_CANCEL, stats);
    }

    void VideoReplayWatched(EventInfo info)
    {
        // Argument 0 must be a VideoModel whose metadata holds the displayname, prestige and score
        // entries read below.
        GA.Systems.Video.VideoModel vm = info.Get<GA.Systems.Video.VideoModel>(0);


        AnalyticObjects.VideoWatched stats = new AnalyticObjects.VideoWatched();
        stats.videoId = vm.id;
        stats.displayName = vm.metadata["displayname"].ToString();
        stats.prestige = (int)vm.metadata["prestige"];
        stats.score = (int)vm.metadata["score"];
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_REPLAY_WATCHED, stats);
    }
    void VideoReplayShared(EventInfo info)
    {
        // Argument 0 is the match-end record and argument 1 the video id. The display name comes
        // from the local player's info, not from the video.
        AnalyticObjects.MatchEndPhoton photonEnd = info.Get<AnalyticObjects.MatchEndPhoton>(0);
        int videoId = info.Get<int>(1);

        AnalyticObjects.VideoWatched stats = new AnalyticObjects.VideoWatched();
        stats.displayName = GA.PlayerCloud.GetInfo().name;
        stats.videoId = videoId;
        stats.prestige = photonEnd.prestige;
        stats.score = photonEnd.total_cheer_points;
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_REPLAY_SHARED, stats);

        // Also logs a screen view named "video share", sent only to UnityAnalyticsManager.
        var data = new AnalyticObjects.ua_screen();
        data.screen_id = "video share";
        data.current_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        data.current_gems = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        data.current_gold = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        MonoSingleton<UnityAnalyticsManager>.Get.ScreenEvent(UA_SCREEN, data);
    }

    void MatchPingAvg(EventInfo info)
    {
        float ping = info.Get<float>(0);
        // Values of zero or below are ignored. A positive value replaces avgPing outright, so the
        // last positive report wins and nothing is averaged here.
        if (ping > 0)
        {
            avgPing = ping;
        }
    }


    void MatchPing(EventInfo info)
    {
        float ping = info.Get<float>(0);

        // highPing keeps the largest sample. lowPing keeps the smallest positive one, so zero or
        // negative readings never pull it down. The samples 80, 0 and 120 leave high at 120 and
        // low at 80.
        if (ping > highPing)
        {
            highPing = ping;
        }

        if (ping < lowPing && ping > 0)
        {
            lowPing = ping;
        }
    }


    void ChestEarnedEvent(EventInfo info)
    {
        AnalyticObjects.ChestCaptured stats = new AnalyticObjects.ChestCaptured();
        // Both arguments are optional. A missing chest id becomes an empty string, and a missing
        // source becomes the screen ScreenTracker reports as current.
        stats.gatcha_id = info.Count > 0 ? info.Get<string>(0) : string.Empty;
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.source = info.Count > 1 ? info.Get<string>(1) : GA.Analytic.ScreenTracker.currentScreen;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_CHEST_CAPTURE, stats);
    }

    void ChestOpenEvent(EventInfo info)
    {
        Debug.Log("Analytic event - Chest open ");

        AnalyticObjects.ChestSpeedOpen stats = new AnalyticObjects.ChestSpeedOpen();

        // Arguments are read by position. Each one is used only if Count covers its index;
        // otherwise the fallback is used.
        stats.gatcha_id = info.Count > 0 ? info.Get<string>(0) : string.Empty;
        stats.source = info.Count > 1 ? info.Get<string>(1) : GA.Analytic.ScreenTracker.currentScreen;

        stats.cost_gems = info.Count > 2 ? info.Get<int>(2) : 0;
        stats.time_left = info.Count > 3 ? info.Get<long>(3) : 0;
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);

        // The gem cost decides the message name. A cost of 30 is sent as chest_open. A cost of 0,
        // or a missing argument 2, is sent as chest_speed.
        if (stats.cost_gems > 0)
        {
            MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_CHEST_OPEN, stats);
        }
        else
        {
            MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_CHEST_SPEED, stats);
        }
    }

    void ChestClaimEvent(EventInfo info)
    {
        Debug.Log("Analytic event - Claim Chest ");

        AnalyticObjects.ChestClaim stats = new AnalyticObjects.ChestClaim();
        var uaGemFlow = new AnalyticObjects.ua_currencyflow();
        // Argument 1 must be a ChestRewardItem array. The as-cast gives null for any other type,
        // and the foreach below needs a non-null list.
        GA.PopupChestUnlock.ChestRewardItem[] rewardList = info.Get(1) as GA.PopupChestUnlock.ChestRewardItem[];
        var mountCount = 0;
        var potionCount = 0;

        // Builds a text list of mount rewards by hand, starting from the two characters "{[".
        string mountIdString = "{[";
        foreach (var r in rewardList)
        {
            // Categories are matched as exact strings, and rewards in any other category are
            // skipped.
            switch (r.category)
            {
                case "ConsumableBattleItem":
                    {
                        potionCount += r.amount;
                        break;
                    }
                case "MountXP":
                    {
                        // A mount counts as new when the player does not own it yet. The bool is
                        // formatted by string.Format, which writes True or False.
                        var isNewMount = GA.PlayerCloud.GetMountItem(r.itemId) != null ? false : true;
                        mountIdString += "{";
                        mountIdString += string.Format("\"id\":\"{0}\",\"amount\":{1},\"new\":{2}", r.itemId, r.amount, isNewMount);
                        mountIdString += "},";
                        mountCount += r.amount;
                        break;
                    }
                case "Currency":
                    {
                        // Currency amounts are assigned, not added, so when a category holds two
                        // gold entries only the last one is kept.
                        if (r.itemId == CurrencyType.Gold.ToString())
                        {
                            stats.gold_acquired = r.amount;
                        }
                        if (r.itemId == CurrencyType.Gems.ToString())
                        {
                            stats.gems_acquired = r.amount;
                        }
                        break;
                    }
            }
        }

        // The string is longer than "{[" only if a mount entry was added. Remove then cuts from
        // the last comma to the end, which drops the trailing separator. One mount gives
        // {[{"id":"m1","amount":3,"new":False}]}.
        if (mountIdString.Length > 5)
        {
            mountIdString = mountIdString.Remove(mountIdString.LastIndexOf ( ","));
        }

        mountIdString += "]}";

        stats.gatcha_id = info.Count > 0 ? info.Get<string>(0) : string.Empty;
        // Here the source is argument 2, not argument 1 as in the other chest handlers, because
        // argument 1 holds the reward list.
        stats.source = info.Count > 2 ? info.Get<string>(2) : GA.Analytic.ScreenTracker.currentScreen;
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold) ;
        stats.mountid_acquired = mountIdString;

        //currencyflow
        uaGemFlow.quantity_potions = potionCount;
        uaGemFlow.quantity_mounts = mountCount;
        uaGemFlow.quantity_gems = stats.gems_acquired;
        uaGemFlow.quantity_gold = stats.gold_acquired;
        uaGemFlow.source = stats.source;
        // The checks run in order and the first match wins. A ChestWood chest is always
        // Daily-Reward/Earned, whatever its source. Source "locked" becomes battle/Earned, "shop"
        // stays and becomes Used, and "Gems to gold" becomes Convert. Any other source keeps the
        // record's default flow.
        if (stats.gatcha_id == "ChestWood")
        {
            uaGemFlow.source = "Daily-Reward";
            uaGemFlow.flow = "Earned";
        }
        else if (uaGemFlow.source == "locked")
        {
            uaGemFlow.source = "battle";
            uaGemFlow.flow = "Earned";
        }
        else if (uaGemFlow.source == "shop")
        {
            uaGemFlow.flow = "Used";
        }
        else if (uaGemFlow.source == "Gems to gold")
        {
            uaGemFlow.flow = "Convert";
        }

        uaGemFlow.current_prestige = stats.prestige;
        uaGemFlow.current_gems = stats.gem_balance;
        uaGemFlow.current_gold = stats.gold_balance;

        // The chest_claim record goes to analyticManager, and the derived currency flow goes only
        // to UnityAnalyticsManager.
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_CHEST_CLAIM, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.CurrencyflowEvent(UA_CURRENCY_FLOW, uaGemFlow);
    }

    void ChestCancelEvent(EventInfo info)
    {
        Debug.Log("Analytic event - Chest Cancel ");

        AnalyticObjects.chest_cancel stats = new AnalyticObjects.chest_cancel();

        // Arguments are chest id, source and time left, and each has a fallback when Count is too
        // short.
        stats.gatcha_id = info.Count > 0 ? info.Get<string>(0) : string.Empty;
        stats.source = info.Count > 1 ? info.Get<string>(1) : GA.Analytic.ScreenTracker.currentScreen;
        stats.time_left = info.Count>2? info.Get<long>(2):0;
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_CHEST_CANCEL, stats);
    }

    void TutorialEvent(EventInfo info)
    {
        Debug.Log("Analytic event - Tutorial Step event ");

        AnalyticObjects.TutorialComplete stats = new AnalyticObjects.TutorialComplete();
        var tutoStats = new AnalyticObjects.ua_tutorial();

        // ToString accepts a step id of any type. A missing elapsed time is sent as -1.
        stats.step_id = info.Count > 0 ? info.Get(0).ToString() : string.Empty;
        stats.time_elapsed = info.Count > 1 ? info.Get<float>(1) : -1;

        tutoStats.step_id = stats.step_id;

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_TUTORIAL, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.TutorialEvent(UA_TUTORIAL, tutoStats);
    }

    void UpgradeEvent(EventInfo info)
    {
        Debug.Log("Analytic event - upgrade event ");

        AnalyticObjects.Upgrade stats = new AnalyticObjects.Upgrade();
        var uaGemFlow = new AnalyticObjects.ua_currencyflow();
        var uaUpgradeStats = new AnalyticObjects.ua_upgrade();

        // Missing arguments default to "NA" for the item and 0 for gold, combined count and level.
        // Prestige type is always free_for_all.
        stats.item_id = info.Count > 0 ? info.Get<string>(0) : "NA";
        stats.gold_spent = info.Count > 1 ? info.Get<int>(1) : 0;
        stats.number_of_items_combined = info.Count > 2 ? info.Get<int>(2) : 0;
        stats.item_level = info.Count > 3 ? info.Get<int>(3) : 0;
        stats.prestige_type =  "free_for_all";
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        //ua upgrade
        uaUpgradeStats.gold_spent = stats.gold_spent;
        uaUpgradeStats.mount_id = stats.item_id;
        uaUpgradeStats.mount_level = stats.item_level;
        uaUpgradeStats.current_prestige = stats.prestige;
        uaUpgradeStats.current_gems = stats.gem_balance;
        uaUpgradeStats.current_gold = stats.gold_balance;
        //ua gemflow
        uaGemFlow.quantity_gold = stats.gold_spent;
        uaGemFlow.source = "upgrade";
        uaGemFlow.flow = "Used";
        uaGemFlow.current_prestige = stats.prestige;
        uaGemFlow.current_gems = stats.gem_balance;
        uaGemFlow.current_gold = stats.gold_balance;

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_UPGRADE, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.UpgradeEvent(UA_UPGRADE, uaUpgradeStats);
        MonoSingleton<UnityAnalyticsManager>.Get.CurrencyflowEvent(UA_CURRENCY_FLOW, uaGemFlow);
    }

    void ScreenChangeEvent(EventInfo info)
    {
        Debug.Log("ScreenChangeEvent: " + info.Get<string>(0));

        AnalyticObjects.ScreenChange stats = new AnalyticObjects.ScreenChange();
        var uaScreen = new AnalyticObjects.ua_screen();

        // The two sinks get screen ids from different places: analyticManager gets
        // ScreenTracker.currentScreen, and UnityAnalyticsManager gets argument 0, which must be
        // present.
        stats.screen_id = GA.Analytic.ScreenTracker.currentScreen;
        uaScreen.screen_id = info.Get<string>(0);
        uaScreen.current_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        uaScreen.current_gems = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        uaScreen.current_gold = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_SCREEN_CHANGE, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.ScreenEvent(UA_SCREEN, uaScreen);
    }

    void store_purchase_gameEvent(EventInfo info)
    {
        Debug.Log("Analytic event - store purchase in game currencies");

        AnalyticObjects.StorePurchaseGame stats = new AnalyticObjects.StorePurchaseGame();
        var uaGemFlow = new AnalyticObjects.ua_currencyflow();

        // Argument 0 must be a StoreItemModel and argument 1 the flow string. The sink id in
        // argument 2 is optional.
        GA.StoreItemModel item = info.Get<GA.StoreItemModel>(0);
        stats.flow = info.Get<string>(1);
        // The item value goes to gold or to gems according to currency_type compared with the enum
        // name. It is cut to an int, and a currency type that matches neither leaves both at zero.
        stats.quantity_gold = (int)(item.currency_type == CurrencyType.Gold.ToString() ? item.value : 0);
        stats.quantity_gems = (int)(item.currency_type == CurrencyType.Gems.ToString() ? item.value : 0);
        stats.source = GA.Analytic.ScreenTracker.currentScreen;
        stats.player_level = 0;
        stats.sink_id = info.Count > 2 ? info.Get<string>(2) : string.Empty;
        stats.prestige_type = "free_for_all";
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);

        Debug.Log(string.Format("source {0}, flow{1}, gems{2}, gold{3}, purchase{4}",  stats.source, stats.flow, stats.quantity_gems, stats.quantity_gold,item.value));
        //UA currency flows
        uaGemFlow.quantity_gems = stats.quantity_gems;
        uaGemFlow.quantity_gold = stats.quantity_gold;
        uaGemFlow.source = "shop";
        uaGemFlow.flow = stats.flow;
        uaGemFlow.current_gold = stats.gold_balance;
        uaGemFlow.current_gems = stats.gem_balance;
        uaGemFlow.current_prestige = stats.prestige;

        // Only these three exact gem quantities are rewritten as conversions. Each one is replaced
        // by a fixed gem and gold pair: 1000 becomes 60 gems and 1000 gold, 10000 becomes 500 and
        // 10000, and 100000 becomes 4500 and 100000. Any other quantity keeps source "shop" and
        // the flow given in argument 1.
        if (stats.quantity_gems == 1000 || stats.quantity_gems== 10000 ||stats.quantity_gems == 100000)
        {
            uaGemFlow.source = "Gems to Gold";
            uaGemFlow.flow = "Convert";
            switch (stats.quantity_gems)
            {
                case 1000:
                    uaGemFlow.quantity_gems = 60;
                    uaGemFlow.quantity_gold = 1000;
                    break;
                case 10000:
                    uaGemFlow.quantity_gems = 500;
                    uaGemFlow.quantity_gold = 10000;
                    break;
                case 100000:
                    uaGemFlow.quantity_gems = 4500;
                    uaGemFlow.quantity_gold = 100000;
                    break;
            }
        }
        //store_purchase_gameEvent
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_PURCHASE_GAME, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.CurrencyflowEvent(UA_CURRENCY_FLOW, uaGemFlow);
    }

    void store_purchase_cashEvent(EventInfo info)
    {
        Debug.Log("Analytic event - RealCash");

        AnalyticObjects.StorePurchaseCash stats = new AnalyticObjects.StorePurchaseCash();
        var uaGemFlow = new AnalyticObjects.ua_currencyflow();

        GA.StoreItemModel item = info.Get<GA.StoreItemModel>(0);
        stats.package_id = item.id;
        // The purchased quantity is the item value cut to an int. The currency-flow copy treats it
        // as gems bought through IAP, with gold at 0.
        stats.quantity = (int)item.value;
        stats.prestige_type = "free_for_all";
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);

        //ua gemflow

        uaGemFlow.quantity_gems = stats.quantity;
        uaGemFlow.quantity_gold = 0;
        uaGemFlow.flow = "bought";
        uaGemFlow.source = "IAP";
        uaGemFlow.current_prestige = stats.prestige;
        uaGemFlow.current_gems = stats.gem_balance;
        uaGemFlow.current_gold = stats.gold_balance;

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_PURCHASE_CASH, stats);
        MonoSingleton<UnityAnalyticsManager>.Get.CurrencyflowEvent(UA_CURRENCY_FLOW, uaGemFlow);
    }

    void MatchEndEvent(EventInfo info)
    {
        Debug.Log("Analytic event - match_end ");

        var dataString = info.Get<string>(0);
        // Every space and newline is removed, including those inside string values, so a name "Red
        // Fox" becomes "RedFox" in all the records parsed below.
        var res = dataString.Replace(" ", String.Empty).Replace("\n", string.Empty);
        // The same JSON is parsed into five record types. JsonUtility fills only the fields each
        // type declares and leaves the others at their defaults.
        AnalyticObjects.MatchEndPhoton analytic = JsonUtility.FromJson<AnalyticObjects.MatchEndPhoton>(res);
        AnalyticObjects.MatchEndSubmission analyticSub = JsonUtility.FromJson<AnalyticObjects.MatchEndSubmission>(res);
        AnalyticObjects.MatchEndBasic basic = JsonUtility.FromJson<AnalyticObjects.MatchEndBasic>(res);
        AnalyticObjects.MatchEndFight fight = JsonUtility.FromJson<AnalyticObjects.MatchEndFight>(res);
        AnalyticObjects.MatchEndMisc misc = JsonUtility.FromJson<AnalyticObjects.MatchEndMisc>(res);
        basic.prestige_type = "free_for_all";
        basic.DateTime = System.DateTime.Now.ToString();
        // The cleaned JSON is also passed to UnityAnalyticsJsonParser.
        MonoSingleton<UnityAnalyticsJsonParser>.Get.parseJson(res);
        //player stats
        analyticSub.player_stats = JsonUtility.ToJson(analytic.player_stats).Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
        fight.player_stats = JsonUtility.ToJson(analytic.player_stats).Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
        //mount stats
        analyticSub.mount_stats = string.Concat<AnalyticObjects.MatchEndMountResults>(analytic.mount_stats);
        if (analyticSub.mount_stats.LastIndexOf(",") >= 0)
        {
            analyticSub.mount_stats = analyticSub.mount_stats.Remove(analyticSub.mount_stats.LastIndexOf(","));
        }
        analyticSub.mount_instance_use = string.Concat<AnalyticObjects.MountInstanceUse>(analytic.mount_instance_use);
        if (analyticSub.mount_instance_use.LastIndexOf(",")>= 0)
        {
            analyticSub.mount_instance_use = analyticSub.mount_instance_use.Remove(analyticSub.mount_instance_use.LastIndexOf(","));
        }
        //kill stats
        analyticSub.total_kill_list = string.Concat<AnalyticObjects.KillInfo>(analytic.total_kill_list);
        // For kills the trim is gated on the array having entries, not on a comma being found.
        if (analytic.total_kill_list.Length > 0)
        {
            analyticSub.total_kill_list = analyticSub.total_kill_list.Remove(analyticSub.total_kill_list.LastIndexOf(","));
        }
        //mount count
        if (GA.PlayerCloud.GetMountsDictionary() != null)
        {
            analyticSub.number_of_mounts = GA.PlayerCloud.GetMountsDictionary().Count;
            misc.number_of_mounts = GA.PlayerCloud.GetMountsDictionary().Count;
        }

        // This is the search duration that MatchSearchEnd stored in PlayerPrefs, or 0 if it was
        // never written.
        analytic.searchTime = PlayerPrefs.GetFloat("match_search_found");
        analyticSub.searchTime = PlayerPrefs.GetFloat("match_search_found");
        basic.match_search_time = PlayerPrefs.GetFloat("match_search_found");

        analyticSub.ping_avg = avgPing;
        analyticSub.ping_low = lowPing;
        analyticSub.ping_high = highPing;

        // Only the basic, fight, misc and ping records are sent from this handler.
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_END_BASIC, basic);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_END_FIGHT, fight);
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_END_MISC, misc);

        AnalyticObjects.Ping ping = new AnalyticObjects.Ping();
        ping.match_id = analytic.match_id;
        ping.ping_avg = avgPing;
        ping.ping_low = lowPing;
        ping.ping_high = highPing;
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_END_PING, ping);

        // The reset comes after the ping record is sent. Resetting earlier would report 0/1000/0
        // and lose the match's samples.
        avgPing = 0;
        highPing = 0;
        lowPing = 1000;
    }

    void MatchBeginEvent(EventInfo info)
    {
        Debug.Log("Analytic event -  ");

        AnalyticObjects.match_begin stats = new AnalyticObjects.match_begin();
        // All three arguments are required and are turned into strings with ToString: match type,
        // match id and arena id.
        stats.match_type = info.Get(0).ToString();
        stats.match_id = info.Get(1).ToString();
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        stats.arena_id = info.Get(2).ToString();
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_MATCH_BEGIN, stats);

    }

    void ProfileEvent(EventInfo info)
    {
        Debug.Log("Analytic event -  ");

        GA.PlayerInfoItem pi = GA.PlayerCloud.GetInfo();
        AnalyticObjects.profile stats = new AnalyticObjects.profile();
        // Gender is coded 0 only for the exact string "female"; any other value, null included,
        // gives 1.
        stats.player_gender = GA.PlayerCloud.GetAvatar().gender == "female" ? 0 : 1;
        stats.player_name = pi.name;
        stats.player_skincolor = GA.PlayerCloud.GetAvatar().skinColour;
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_PROFILE, stats);
    }

    void InstallEvent(EventInfo info)
    {
        Debug.Log("Install event analytic");

        AnalyticObjects.Install stats = new AnalyticObjects.Install();
        string os = SystemInfo.operatingSystem;

        string os_version = SystemInfo.operatingSystem;

        // os is always reported as "Android". The value read from SystemInfo just above is
        // overwritten here.
        os = "Android";

        string regexPattern = @"[^0-9.]";
        // Every character other than a digit or a dot is dropped, so digits from separate parts
        // run together: "OS 9 / API-28" becomes "928".
        os_version = Regex.Replace(os_version, regexPattern, string.Empty);
        stats.os = os;
        stats.os_version = os_version;

        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_INSTALL, stats);

    }

    void LoginEvent(EventInfo info)
    {

        string player = GA.PlayerCloud.GetPlayerID();

        // analyticManager is initialised with the player id before the first message of the
        // session is sent.
        MonoSingleton<GameManager>.Get.analyticManager.Init(player);

        AnalyticObjects.session_start stats = new AnalyticObjects.session_start();

        GA.PlayerInfoItem pi = GA.PlayerCloud.GetInfo();
        // This handler needs the mounts dictionary to be non-null, while MatchEndEvent checks for
        // null first.
        var dictMinonData = GA.PlayerCloud.GetMountsDictionary();
        var mounts = new string[dictMinonData.Count];
        dictMinonData.Keys.CopyTo(mounts, 0);
        stats.version = Application.version;
        stats.number_of_mounts = dictMinonData.Count;
        stats.gold_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gold);
        stats.gem_balance = GA.PlayerCloud.GetCurrency(CurrencyType.Gems);
        // The mount ids are the dictionary keys copied into an array and joined with commas. Their
        // order follows the dictionary's key enumeration.
        stats.mount_id = string.Join(",", mounts);
        stats.max_prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").highestValue;
        stats.prestige = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        // The session-start record is sent under the screen_first message name.
        MonoSingleton<GameManager>.Get.analyticManager.SendAnalyticMessage(EVENT_SCREEN_FIRST, stats);
    }

    class MountStatContainer
    {
        public List<string> mounts = new List<string>();
    }
}
