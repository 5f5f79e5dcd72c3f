using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace GA
{
    public class GameSparksMatchmaking
    {
        private static GameSparksMatchmaking instance;

        public static GameSparksMatchmaking Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameSparksMatchmaking();
                }

                return instance;
            }
        }

        public event Action<string> OnMatchFound;
        public event Action OnMatchNotFound;

        private string matchShortCode;

        private GameSparksMatchmaking()
        {
            MatchFoundMessage.Listener += OnMatchFoundMessage;
            MatchNotFoundMessage.Listener += OnMatchNotFoundMessage;
        }

        public void StartGameSparksMatchmaking(string shortCode, long skill, Action<MatchmakingResponse> callback)
        {
            matchShortCode = shortCode;

            new MatchmakingRequest()
                .SetMatchShortCode(shortCode)
                .SetSkill(skill)
                .Send(callback);
        }

        public void CancelGameSparksMatchmaking(Action<MatchmakingResponse> callback)
        {
            new MatchmakingRequest()
                .SetMatchShortCode(matchShortCode)
                .SetSkill(0)
                .SetAction("cancel")
                .Send(callback);
        }

        private void OnMatchFoundMessage(MatchFoundMessage message)
        {
            Debug.Log("GameSparksMatchmaking : match found " + message.MatchId);
            if (OnMatchFound != null) OnMatchFound(message.MatchId);
        }

        private void OnMatchNotFoundMessage(MatchNotFoundMessage message)
        {
            if (OnMatchNotFound != null) OnMatchNotFound();
        }
    }
}
