/*
 * Feeds league leaderboard rows to GA.PlayerCloud. On a GameSparks ChallengeChangedMessage it
 * turns each row of the message's leaderboardData list into an LBData and passes the rows on as
 * the current list for a league type fixed in ChallengeUpdate, then calls leagueChallengeUpdate.
 * Static helpers read and write league ids by type. Rotation sets the old list from either the
 * last viewed rows or the current rows, then sends the old list as LitJson JSON in a
 * LogEventRequest. The nested classes are the serializable shapes of this league data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prirofen.Core;
using Prirofen.Framework;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using Prirofen.Gamesparks;
using LitJson;

namespace Prirofen.Gamesparks.Modules.League
{
    public class LeagueModule : MonoBase
    {
        public const string DATA_UPDATE_LEAGUEBOARD = "data_update_leagueboard";
        /// <summary>
        /// Key of the row list inside the challenge message data.
        /// </summary>
        public const string GS_STRING_LEADERBOARDDATA = "leaderboardData";
        /// <summary>
        /// Called after each challenge update has been handed on, and skipped while it is null.
        /// </summary>
        public static System.Action leagueChallengeUpdate = null;
        public string listenOnScene;

        [Serializable]
        public class LeagueDataModel
        {
            [SerializeField]
            public string version;
            [SerializeField]
            public List<LeagueInstanceData> leagueData;
        }


        /// <summary>
        /// One league per type, holding its id, division name, and old and current row lists.
        /// </summary>
        [Serializable]
        public class LeagueInstanceData
        {
            [SerializeField]
            public string leagueId;
            [SerializeField]
            public string leagueStyle;
            [SerializeField]
            public string leagueType;
            [SerializeField]
            public string divName;
            [SerializeField]
            public List<LBData> oldLeagueList;
            [SerializeField]
            public List<LBData> currentLeagueList;
        }

        [Serializable]
        public class LBData
        {
            [SerializeField]
            public string userId;
            [SerializeField]
            public int entry;
            [SerializeField]
            public string userName;
            [SerializeField]
            public int rank;

            /// <summary>
            /// Fills placeholder values, so a row built without arguments is never empty.
            /// </summary>
            public LBData()
            {
                userName = "default";
                userId = "defaultUserId";
                entry = 1;
                rank = 1;
            }
            public LBData(string userid,string username,int entry,int rank)
            {
                userName = username;
                userId = userid;
                this.entry = entry;
                this.rank = rank;
            }
        }

        /// <summary>
        /// Shape that LeagueBoardUpdate parses with LitJson's JsonMapper.
        /// </summary>
        [Serializable]
        class UpdateLeagueDataModel
        {
            public string leagueId { get; set; }
            public List<LBData> currentLeagueList { get; set; }
            public List<LBData> oldLeagueList { get; set; }
        }

        protected override void Start()
        {
            base.Start();
            // Listener is a static event, so each instance that starts adds its own handler.
            ChallengeChangedMessage.Listener += ChallengeUpdate;
        }
        
        void ChallengeUpdate(ChallengeChangedMessage message)
        {
            // Every challenge update is filed under this one league type, whatever the challenge.
            var leagueType = "prestige25";
            var newData = new List<LBData>();
            var baseData = message.BaseData;
            var challengeId = baseData.GetGSData("challenge").GetString("challengeId");
            var leaderboardDatas = baseData.GetGSDataList(GS_STRING_LEADERBOARDDATA);
            foreach (var leaderboardData in leaderboardDatas)
            {
                var userId = leaderboardData.GetString("userId");
                // GetInt returns a nullable int, which lets the checks below choose whichever
                // count the row carries.
                var entry = leaderboardData.GetInt("entry");
                var userName = leaderboardData.GetString("userName");

                var rank = leaderboardData.GetInt("rank");
                var entrysum = leaderboardData.GetInt("entry-SUM");

                LBData lbData;
                // A row uses entry if present, otherwise entry-SUM, and with neither it becomes a
                // placeholder with zero entry and zero rank. For example, entry null with
                // entry-SUM 40 and rank 3 gives a row of 40 entries at rank 3.
                if (entry != null)
                {
                    lbData = new LBData(userId, userName, (int)entry, (int)rank);
                }
                else if (entrysum != null)
                {
                    lbData = new LBData(userId, userName, (int)entrysum, (int)rank);
                }
                else
                {
                    lbData = new LBData("default", "default", 0, 0);
                }
                if (lbData != null)
                {
                    newData.Add(lbData);
                }
            }
            // The rows are handed over before leagueChallengeUpdate runs, so the listener is
            // called after the new list is passed on.
            SetCurrentLeagueStats(newData,leagueType);
            if (leagueChallengeUpdate != null)
            {
                leagueChallengeUpdate();
            }
        }
        void OnLevelWasLoaded(int level)
        {
        }

        void LeagueBoardUpdate(EventInfo info)
        {
            var js = info.Get<string>(0);
            var model = JsonMapper.ToObject<UpdateLeagueDataModel>(js);
        }
        public static void SetLeagueIdbyType(string LeagueId,string leagueType)
        {
            // Only the first league with a matching type gets the new id, because the loop returns
            // there.
            for (int i = 0; i < GA.PlayerCloud.GetLeagueModuleInfo().leagueData.Count; i++)
            {
                if (GA.PlayerCloud.GetLeagueModuleInfo().leagueData[i].leagueType == leagueType)
                {
                    GA.PlayerCloud.GetLeagueModuleInfo().leagueData[i].leagueId = LeagueId;
                    return;
                }
            }
        }

        public static string GetLeagueIdbyType(string leagueType)
        {
            // Returns "0" when no league has the type. With several matches the last one wins,
            // because the loop does not stop early.
            var leagueId = "0";
            for (int i = 0; i < GA.PlayerCloud.GetLeagueModuleInfo().leagueData.Count; i++)
            {
                if (GA.PlayerCloud.GetLeagueModuleInfo().leagueData[i].leagueType == leagueType)
                {
                    leagueId =  GA.PlayerCloud.GetLeagueModuleInfo().leagueData[i].leagueId;
                }
            }
            return leagueId;
        }

        public static void SetOldLeagueStats(List<LBData> LeagueStats, string leagueType)
        {
           // Both setters resolve the id through GA.PlayerCloud.GetCurrentLeagueIDbyType, not
           // through GetLeagueIdbyType.
           GA.PlayerCloud.SetOldLeagueListbyId(GA.PlayerCloud.GetCurrentLeagueIDbyType(leagueType), LeagueStats);
        }
        public static void SetCurrentLeagueStats(List<LBData> LeagueStats, string leagueType)
        {
            GA.PlayerCloud.SetCurrentLeagueListbyId(GA.PlayerCloud.GetCurrentLeagueIDbyType(leagueType), LeagueStats);
        }

        public static void RotateLeagueStatsbyType(string leagueType, List<LBData> lastViewedList)
        {
            // The id is read before the old list changes and is sent along with it.
            var ligueId = GetLeagueIdbyType(leagueType);
            // With no last viewed rows, the current list becomes the old list, unless it is empty,
            // in which case the old list is left as it was. Otherwise the last viewed rows become
            // the old list.
            if (lastViewedList == null || lastViewedList.Count == 0)
            {
                var NewOldList = GA.PlayerCloud.GetCurrentLeagueListByType(leagueType);
                if (NewOldList.Count != 0)
                {
                    SetOldLeagueStats(NewOldList, leagueType);
                    
                }

            }
            else
            {
                SetOldLeagueStats(lastViewedList, leagueType);
               
            }
            // Whatever the old list holds after this step, changed or not, is serialized and sent.
            var jsonOldList = JsonMapper.ToJson(GA.PlayerCloud.GetOldLeagueListByType(leagueType));
            UpdateGSPlayerLeaguesbyType(leagueType, ligueId, jsonOldList);

        }


        public static void UpdateGSPlayerLeaguesbyType(string leagueType,string leagueId, string jsonOldLeague)
        {
            // Sends a custom event with the league type, id and old list JSON as attributes. The
            // response JSON is logged only when there are no errors, and a response with errors is
            // not acted on.
            new LogEventRequest().SetEventKey("LeagueBoards_updatePlayerLeagues").SetEventAttribute("leagueType", leagueType).SetEventAttribute("leagueId", leagueId).SetEventAttribute("jsonOldLeague",jsonOldLeague).Send((response) => {
                if (!response.HasErrors)
                {
                    Debug.Log(response.JSONString);
                }
            });
        }
    }
}
