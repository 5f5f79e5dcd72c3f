/*
 * Shows the signed-in player's league leaderboard for the single league type "prestige25".
 * leagueChecker asks the server for the league's state and stores the league id and division name.
 * It resets the cached list in some states and then calls getLeaderboard. getLeaderboard destroys
 * the old rows and rebuilds the grid from the cached list. When that list is empty it fetches up
 * to 25 entries from the server and rebuilds in the response callback. Each row gets rank, name,
 * score, reward icons chosen by rank range, and a movement marker computed against the old list.
 * Challenge messages rerun the check, and destroy or quit passes the last viewed list to
 * RotateLeagueStatsbyType.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DoozyUI;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using System.Collections.Generic;
using Prirofen.Gamesparks.Modules.League;
using Prirofen.Gamesparks.Modules.Bulletin;
using GA;
using LBData = Prirofen.Gamesparks.Modules.League.LeagueModule.LBData;

public class Leaderboard : MonoBase
{
    /// <summary>
    /// Template row that is cloned for each entry. It is switched active only while rows are being
    /// created, because Unity gives a clone the active state of its source, so an inactive template
    /// would yield hidden rows.
    /// </summary>
    public GameObject leaderboardEntryPrefab;
    public GridLayoutGroup leaderboardGrid;
    /// <summary>
    /// Rows currently in the grid. Every rebuild destroys these and clears the list first, so rows
    /// never pile up across refreshes.
    /// </summary>
    public List<GameObject> entries = new List<GameObject>();
    /// <summary>
    /// Key for every module and cloud lookup in this class; nothing in this class changes it.
    /// </summary>
    private string leagueType = "prestige25";
    /// <summary>
    /// Key read from each leaderboard row's JSONData to get the score.
    /// </summary>
    private string LEADERBOARD_ENTRY = "entry";
    private string LEADERBOARD_SUM_ENTRY = "SUM-entry";

    public UIElement element;
    public IconImage divisionIcon;
    public ChestTimer LeagueTimerScript;
    public TimerUpdate LeagueTimerUpdate;
    public GameObject leagueTimerObject;
    public Text LeagueName;
    private bool wasThisLookedAt = false;
    /// <summary>
    /// Snapshot of the cached list taken on each getLeaderboard call. It stays null if
    /// getLeaderboard never ran, and that value is still passed to RotateLeagueStatsbyType.
    /// </summary>
    private List<LBData> lastViewedLeagueList;
    bool leagueEnded = false;

    protected override void Start()
    {
        leagueChecker();
        if (element == null)
        {
            element = GetComponentInChildren<UIElement>();
        }
        StartCoroutine(RewardPopupChecking());

        // Each static listener is assigned only when empty, so a handler already set elsewhere is
        // kept; OnDestroy later nulls all four regardless of who set them.
        if (ChallengeStartedMessage.Listener == null)
        {
            ChallengeStartedMessage.Listener = ChallengeStart;
        }
        if (ChallengeDrawnMessage.Listener == null)
        {
            ChallengeDrawnMessage.Listener = ChallengeDrawn;
        }
        if (ChallengeWonMessage.Listener == null)
        {
            ChallengeWonMessage.Listener = ChallengeWon;
        }
        if (ChallengeLostMessage.Listener == null)
        {
            ChallengeLostMessage.Listener = ChallengeLost;
        }

    }
    /// <summary>
    /// Loops forever with a 2 second wait. On each pass where the tracked screen is
    /// "mainmenu_leagueboard", every bulletin post in category "leagueRewardPopup" has its type
    /// switched to Popup.
    /// </summary>
    IEnumerator RewardPopupChecking()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (GA.Analytic.ScreenTracker.currentScreen == "mainmenu_leagueboard")
            {
                List<BulletinPost> postList = BulletinModule.Posts.FindAll(x => x.category.Equals("leagueRewardPopup"));
                for (int i = 0; i < postList.Count; i++)
                {
                    postList[i].postType = PostTypes.Popup;
                }
            }
        }
    }
    /// <summary>
    /// Nulls the whole delegate, dropping every subscriber and not just this component's
    /// ChallengeCallback.
    /// </summary>
    private void ClearCallback(EventInfo info)
    {
        Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate = null;
    }

    /// <summary>
    /// Stores an empty stats list for this league type before re-checking the league.
    /// </summary>
    private void ChallengeStart(ChallengeStartedMessage message)
    {
        List<LBData> emptyList = new List<LBData>();
        Prirofen.Gamesparks.Modules.League.LeagueModule.SetCurrentLeagueStats(emptyList, leagueType);
        leagueChecker();
    }

    private void ChallengeWon(ChallengeWonMessage message)
    {
        leagueChecker();
    }

    private void ChallengeLost(ChallengeLostMessage message)
    {
        leagueChecker();
    }

    private void ChallengeDrawn(ChallengeDrawnMessage message)
    {
        leagueChecker();
    }

    /// <summary>
    /// Sends the "LeagueBoards_leagueChecker" event; all work happens in the response callback. An
    /// error response or a missing leagueId only logs, and the board is not refreshed.
    /// </summary>
    void leagueChecker()
    {
        new LogEventRequest().SetEventKey("LeagueBoards_leagueChecker")
        .Send((response) => {

            if (response.HasErrors)
            {
                Debug.LogError("GameSparks Error on [LeagueBoards_leagueChecker]");
            }
            else
            {
                if (response.ScriptData.GetString("leagueId") != null)
                {
                    string leagueState = response.ScriptData.GetString("leagueState");
                    string leagueId = response.ScriptData.GetString("leagueId");
                    string divName = response.ScriptData.GetString("divName");

                    if (divName != null)
                    {
                        PlayerCloud.SetLeagueDivisionNameByType(leagueType, divName);
                    }
                    // WAITING or ISSUED records the new id and empties its cached list. The next
                    // fill then sees an empty list and requests fresh data from the server.
                    if (leagueState == "WAITING" || leagueState == "ISSUED")
                    {
                        Prirofen.Gamesparks.Modules.League.LeagueModule.SetLeagueIdbyType(leagueId, leagueType);
                        List<LBData> emptyList = new List<LBData>();
                        PlayerCloud.SetCurrentLeagueListbyId(leagueId, emptyList);
                    }
                    else if (leagueState == "RUNNING")
                    {
                        // RUNNING records the id but keeps the cached list, so the board is
                        // rebuilt from the cache.
                        Prirofen.Gamesparks.Modules.League.LeagueModule.SetLeagueIdbyType(leagueId, leagueType);
                    }
                    else
                    {
                        // Any other state empties the list for the returned id but does not record
                        // that id for the type. The following getLeaderboard therefore reads
                        // whatever id was stored before.
                        Debug.Log("league state bad: " + leagueState);
                        Debug.Log("clearing current league");
                        List<LBData> emptyList = new List<LBData>();
                        PlayerCloud.SetCurrentLeagueListbyId(leagueId, emptyList);
                    }
                    // Runs for all three state branches once a leagueId was present.
                    getLeaderboard();
                }
                else
                {
                    Debug.Log("leagueChecker leagueId was null");
                }
            }
        });
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ChallengeStartedMessage.Listener = null;
        ChallengeDrawnMessage.Listener = null;
        ChallengeWonMessage.Listener = null;
        ChallengeLostMessage.Listener = null;
        // Hands over the list seen at the last getLeaderboard call, which may be null.
        Prirofen.Gamesparks.Modules.League.LeagueModule.RotateLeagueStatsbyType(leagueType, lastViewedLeagueList);
    }

    void OnApplicationQuit()
    {
        Prirofen.Gamesparks.Modules.League.LeagueModule.RotateLeagueStatsbyType(leagueType, lastViewedLeagueList);
    }

    void ChallengeCallback()
    {
        getLeaderboard();
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable the board is built before
    /// leagueChecker's response arrives. It is built again once that response comes in.
    /// </summary>
    protected override void OnEnable()
    {
        getLeaderboard();
        // Subscribes only when the delegate is empty, so repeated enables do not add this handler
        // twice. If another subscriber is already attached, this component does not subscribe at
        // all.
        if (Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate == null)
        {
            Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate += ChallengeCallback;
        }
    }

    protected override void OnDisable()
    {
        Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate -= ChallengeCallback;
    }

    //region League Leaderboard Handling

    /// <summary>
    /// Point of entry for displaying the leaderboard.
    /// (Fetches and sets up necessary information to be used in generating player entries.)
    /// </summary>
    public void getLeaderboard()
    {
        //first get the rewards for our division
        DivisionRewards leagueRewards = MetaCloud.getLeagueRewardsByDiv(PlayerCloud.GetLeagueDivisionNameByType(leagueType));

        //set prefab going again to clone
        leaderboardEntryPrefab.SetActive(true);

        // Old rows go first so the fill below starts with an empty grid.
        for (int i = 0; i < entries.Count; i++)
        {
            Destroy(entries[i]);
        }
        entries.Clear();


        // The id comes from PlayerCloud here, while fillLeaderboard reads it from LeagueModule.
        string leagueId = PlayerCloud.GetCurrentLeagueIDbyType(leagueType);

        lastViewedLeagueList = PlayerCloud.GetCurrentLeagueListById(leagueId);

        //call method to populate board
        fillLeaderboard(leagueType, leagueRewards);

        // The timer request is sent right after the fill starts. If the fill went to the network,
        // both server calls are in flight at once.
        setLBTimer(leagueId);
    }

    /// <summary>
    /// Handles the creation of player entries in the leaderboard, population of their data, and placement within the grid.
    /// </summary>
    /// <param name="leagueId">League identifier to get appropriate information.</param>
    private void LeaderboardDataRequest(string leagueId)
    {
        // Requests up to 25 rows of the challenge leaderboard for leagueId. It turns each row into
        // an LBData, caches the list for the league type, and rebuilds the grid inside the
        // callback. The rows are destroyed again there, because the grid may have been rebuilt
        // while the request was pending.
        List<LBData> lbDataHolder = new List<LBData>();

        //Request the entire leaderboard data to pull out specific app rank, scores, etc.
        new LeaderboardDataRequest()
            .SetEntryCount(25)
            .SetChallengeInstanceId(leagueId)
            .Send((response) => {
                if (!response.HasErrors)
                {
                    foreach (LeaderboardDataResponse._LeaderboardData data in response.Data)
                    {
                        var userId = data.UserId.ToString();
                        var userName = data.UserName.ToString();
                        var rank = data.Rank;
                        //just as a precaution if scoreNumber fails for any reason.
                        string score = null;
                        // Example: JSONData {"entry": 1200} gives score "1200", which becomes an
                        // LBData with entry 1200. Convert.ToInt32 throws on text that is not
                        // numeric.
                        if (data.JSONData.ContainsKey(LEADERBOARD_ENTRY))
                        {
                            score = data.JSONData[LEADERBOARD_ENTRY].ToString();
                        }

                        LBData lbEntry;
                        if (score != null)
                        {
                            lbEntry = new LBData(userId, userName, System.Convert.ToInt32(score), (int)rank);
                        }
                        else
                        {
                            //if the entry was not found, then go ahead and give defaults.
                            lbEntry = new LBData("default", "default", 0, 0);
                        }

                        if (lbEntry != null)
                        {
                            lbDataHolder.Add(lbEntry);
                        }
                    }

                    //set the data up for later use in caching
                    Prirofen.Gamesparks.Modules.League.LeagueModule.SetCurrentLeagueStats(lbDataHolder, leagueType);

                    LeagueType leagueData = MetaCloud.getLeagueModuleByType(leagueType);
                    DivisionRewards leagueRewards = MetaCloud.getLeagueRewardsByDiv(PlayerCloud.GetLeagueDivisionNameByType(leagueType));


                    //after setcurrentleagurestats
                    for (int i = 0; i < entries.Count; i++)
                    {
                        Destroy(entries[i]);
                    }
                    entries.Clear();
                    leaderboardEntryPrefab.SetActive(true);
                    foreach (LBData data in lbDataHolder)
                    {
                        GameObject go = Instantiate(leaderboardEntryPrefab);

                        setLeaderboardEntryUI(go, data);

                        // Only the signed-in user's row keeps the arrow.
                        string thisGSAccountID = GSAccount.GetUserID();
                        string entryID = data.userId.ToString();

                        if (entryID != thisGSAccountID)
                        {
                            go.GetComponent<leaderboardEntry>().PlayerArrow.SetActive(false);
                        }
                        positionalRewards(data, leagueRewards, go);
                        leaderboardPositionChange(entryID, data.rank, leagueId, go);
                        entries.Add(go);
                    }

                    //set the prefab inactive again after done populating the entries in the grid.
                    leaderboardEntryPrefab.SetActive(false);
                }
                else
                {
                    Debug.Log("Error Retrieving Leaderboard Data...");
                }
            });
    }

    /// <summary>
    /// The leagueType parameter hides the field of the same name. The only caller passes the
    /// field's value.
    /// </summary>
    private void fillLeaderboard(string leagueType, DivisionRewards leagueRewards)
    {
        //set prefab going again to clone
        leaderboardEntryPrefab.SetActive(true);

        string leagueId = Prirofen.Gamesparks.Modules.League.LeagueModule.GetLeagueIdbyType(leagueType);

        List<LBData> currentLocalLeagueList = PlayerCloud.GetCurrentLeagueListById(leagueId);

        // A null or empty cache means no local data. The method requests it from the server and
        // returns, and that request's callback builds the rows instead of this loop.
        if (currentLocalLeagueList == null || currentLocalLeagueList.Count == 0)
        {
            Debug.Log("pulling new LB data because leaderboard leaguelist was empty");
            LeaderboardDataRequest(leagueId);
            return;
        }

        foreach (LBData data in currentLocalLeagueList)
        {
            GameObject go = Instantiate(leaderboardEntryPrefab);

            setLeaderboardEntryUI(go, data);

            string thisGSAccountID = GSAccount.GetUserID();
            string entryID = data.userId.ToString();

            if (entryID != thisGSAccountID)
            {
                go.GetComponent<leaderboardEntry>().PlayerArrow.SetActive(false);
            }

            positionalRewards(data, leagueRewards, go);
            leaderboardPositionChange(entryID, data.rank, leagueId, go);
            entries.Add(go);
        }

        //set the prefab inactive again after done populating the entries in the grid.
        leaderboardEntryPrefab.SetActive(false);
    }

    /// <summary>
    /// Sets all values in leaderboard that are strictly visual, nothing else (Name, rank, userName, score.)
    /// </summary>
    /// <param name="go">Reference to particular instantiation of leaderboardEntryPrefab.</param>
    /// <param name="entry">Player's data to be shown.</param>
    private void setLeaderboardEntryUI(GameObject go, LBData entry)
    {
        // SetParent keeps world scale by default, which can alter localScale under the grid.
        // Resetting it to one keeps every row at the template's size.
        go.transform.SetParent(leaderboardGrid.transform);
        go.transform.localScale = Vector3.one;
        // Only strings are stored here. leaderboardEntry copies them into its Text fields in its
        // own Start, which runs after this setup.
        go.GetComponent<leaderboardEntry>().rankString = entry.rank.ToString();
        go.GetComponent<leaderboardEntry>().usernameString = entry.userName;
        go.GetComponent<leaderboardEntry>().scoreString = entry.entry.ToString();
    }

    /// <summary>
    /// Sets all entries in leaderboard that are rewards (will fill empty if no rewards.)
    /// </summary>
    /// <param name="go">Reference to particular instantiation of leaderboardEntryPrefab.</param>
    /// <param name="entry">Player's data to be shown.</param>
	private void positionalRewards(LBData entry, DivisionRewards leagueRewards, GameObject go)
    {
        // Each null argument is logged and traced on its own before the combined check below.
        if (entry == null)
        {
            Debug.LogFormat("LeagueBoard.positionalRewards: Entry information is null");
            GA.Trace.Instance.Log(GA.traceType.kError, "league", string.Format("LeagueBoard.positionalRewards entry is null"));
        }

        if (leagueRewards == null)
        {
            Debug.LogFormat("LeagueBoard.positionalRewards: leagRewards is null");
            GA.Trace.Instance.Log(GA.traceType.kError, "league", string.Format("LeagueBoard.positionalRewards leagerewards is null"));
        }

        if (go == null)
        {
            Debug.LogFormat("LeagueBoard.positionalRewards: go is null");
            GA.Trace.Instance.Log(GA.traceType.kError, "league", string.Format("LeagueBoard.positionalRewards go is null"));
        }
        if (entry == null || leagueRewards == null || go == null)
        {
            if (go != null)
            {
                // "-1" makes the row hide all three rewards. No chest matches it, and the negative
                // number hides the gold and gem icons and shows "---".
                rewardCheckType("chest", "-1", go);
                rewardCheckType("gold", "-1", go);
                rewardCheckType("gems", "-1", go);
            }
            GA.Trace.Instance.SendLog();
            return;
        }

        //iterate through the rewardlists to find the appropriate reward level and assign it
        for (int i = 0; i < leagueRewards.rewardList.Count; i++)
        {
            int top = leagueRewards.rewardList[i].rewardRange.top;
            int bottom = leagueRewards.rewardList[i].rewardRange.bottom;

            if ((int)entry.rank <= bottom & (int)entry.rank >= top)
            {
                //found it.
                LeagueReward currentReward = leagueRewards.rewardList[i];
                for (int j = 0; j < currentReward.reward.Count; j++)
                {
                    rewardCheckType(currentReward.reward[j].name, currentReward.reward[j].value, go);
                }
            }
        }
    }

    /// <summary>
    /// Compares a player's current rank with the rank in the previous version of the league list.
    /// </summary>
    /// <param name="entryID">User id of the entry.</param>
    /// <param name="entryRank">Current rank of the entry.</param>
    /// <param name="leagueId">League whose old list is compared.</param>
    /// <param name="go">Reference to particular instantiation so we can set values.</param>
    private void leaderboardPositionChange(string entryID, int entryRank, string leagueId, GameObject go)
    {
        // The value is old rank minus new rank, so a positive result means the player moved up.
        // Example: old rank 5 and new rank 3 give 2, shown as "+2". A player missing from the old
        // list gets 0. If the id appears more than once, the last match wins.
        int positionDifference = 0;

        List<LBData> CurrentLeagueList = PlayerCloud.GetCurrentLeagueListById(leagueId);
        List<LBData> OldLeagueList = PlayerCloud.GetOldLeagueListById(leagueId);

        for (int i = 0; i < OldLeagueList.Count; i++)
        {
            //found a match between a given old entry.
            if (OldLeagueList[i].userId == entryID)
            {
                LBData oldLBData = OldLeagueList[i];

                positionDifference = oldLBData.rank - entryRank;
            }
        }

        go.GetComponent<leaderboardEntry>().SetPositionChange(positionDifference);
    }

    //endregion League Leaderboard Handling

    /// <summary>
    /// Reward eval for positions on a given league leaderboard.
    /// </summary>
    /// <param name="name">Reference name for reward.</param>
    /// <param name="value">Value associated as accompaniment para name.</param>
    /// <param name="go">Reference to particular entryPrefab instantiation for setting values.</param>
    private void rewardCheckType(string name, string value, GameObject go)
    {
        // Names are matched case-sensitively. "mount" and "currency" are ignored without a
        // message, and any other name is logged.
        switch (name)
        {
            case "chest":
                go.GetComponent<leaderboardEntry>().SetChestReward(value);
                break;
            case "gold":
                go.GetComponent<leaderboardEntry>().SetGoldReward(value);
                break;
            case "gems":
                go.GetComponent<leaderboardEntry>().SetGemReward(value);
                break;
            case "mount":
                break;
            case "currency":
                break;
            default: Debug.Log("unexpected reward type in league board population"); break;
        }
    }


    /// <summary>
    /// Handles setting LB Timer (UI)
    /// </summary>
    /// <param name="leagueId">Id of the league.</param>
    private void setLBTimer(string leagueId)
    {
        // Sends the "LeagueBoards_leagueEndTime" event for leagueId and sets up the timer, league
        // name and division icon in the response. leagueEndTime is captured by that callback and
        // reassigned there. The try covers building and sending the request.
        long leagueEndTime = 0;

        try
        {
            new LogEventRequest().SetEventKey("LeagueBoards_leagueEndTime")
                .SetEventAttribute("leagueId", leagueId)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        // A missing endTime becomes 0, which selects the ended-league branch
                        // below.
                        leagueEndTime = response.ScriptData.GetLong("endTime") ?? 0;

                        if (leagueTimerObject != null)
                        {
                            leagueTimerObject.SetActive(true);
                        }

                        if ((leagueEndTime != 0))
                        {
                            // The timer starts from the end time only when one was sent.
                            LeagueTimerScript.startLBTimer(leagueEndTime);
                        }

                        string localizationString = "ranking/";
                        localizationString += response.ScriptData.GetString("leagueDiv");
                        string newLocString = LanguageTools.Translate(localizationString);

                        // The name is the translation of "ranking/" plus the leagueDiv value,
                        // uppercased.
                        LeagueName.text = newLocString.ToUpper();

                        // The icon defaults to "division_1" when divNumber is absent.
                        string DivImageID = "1";
                        if (response.ScriptData.ContainsKey("divNumber"))
                        {
                            DivImageID = response.ScriptData.GetInt("divNumber").ToString();
                        }

                        if (divisionIcon != null)
                        {
                            divisionIcon.gameObject.SetActive(true);
                            divisionIcon.Init("division_" + DivImageID, false);
                        }

                        // No end time: the icon is hidden, the name switches to the end text, and
                        // the timer is restarted from startTime.
                        if (leagueEndTime == 0)
                        {
                            if (divisionIcon != null)
                            {
                                divisionIcon.gameObject.SetActive(false);
                            }

                            if (leagueTimerObject != null)
                            {
                                leagueTimerObject.SetActive(true);
                            }

                            if (LeagueName != null)
                            {
                                LeagueName.text = LanguageTools.Translate("ranking/end_text");
                            }
                            // startTime stays 0 when the key is absent, so the timer is then
                            // started with 0.
                            long? leagueStartTime = 0;

                            if (response.ScriptData.ContainsKey("startTime"))
                            {
                                leagueStartTime = response.ScriptData.GetLong("startTime");
                            }


                            leagueEndTime = leagueStartTime.Value;
                            if (LeagueTimerScript != null)
                            {
                                LeagueTimerScript.startLBTimer(leagueEndTime);
                            }

                        }
                    }

                });
        }
        catch 
        {
            
            Debug.LogError("Leaderboard: Null referrence inside LeagueBoards_leagueEndTime");
        }
    }
}
