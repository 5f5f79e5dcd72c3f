using System;
using ExitGames.Client.Photon.LoadBalancing;
using GA.Network;
using GameSparks.Api.Responses;
using UnityEngine;

namespace GA
{
    public class PhotonMatchmaking
    {
        public static PhotonMatchmaking Instance = new PhotonMatchmaking();

        public BattleType currentBattleType;
        public MatchmakingStepType CurMatchmakingStep = MatchmakingStepType.kNone;

        public event Action OnPrepareToPlay;
        public event Action OnMatchCancelled;
        public event Action OnMatchmakingCancelled;
        public event Action OnMatchmakingFailed;
        public event Action OnMatchmakingSucceed;

        private PhotonMatchmaking()
        {
            PhotonNetwork.Instance.Client.OnStateChangeAction += OnClientState;
            PhotonNetwork.Instance.OnJoin += OnJoinedPlayer;
            GameSparksMatchmaking.Instance.OnMatchFound += OnMatchFound;
            GameSparksMatchmaking.Instance.OnMatchNotFound += OnMatchNotFound;
        }

        public void StartMatchmaking(MatchmakingModeType mode)
        {
            if (CurMatchmakingStep != MatchmakingStepType.kNone)
                return;

            CurMatchmakingStep = MatchmakingStepType.kJoining;
            GameSparksMatchmaking.Instance.StartGameSparksMatchmaking(GetMatchShortCode(mode), PlayerCloud.GetPrestigeCurrentRank(GameMode.GetGameModeKey(kGameMode.FreeForAll)), OnMatchmakingResponse);
        }

        public void CancelMatchmaking()
        {
            GameSparksMatchmaking.Instance.CancelGameSparksMatchmaking(OnCancelResponse);
            CurMatchmakingStep = MatchmakingStepType.kNone;
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kLeaveMatch);
        }

        private string GetMatchShortCode(MatchmakingModeType mode)
        {
            return currentBattleType == BattleType.kRank ? "FFA_RANK" : "FFA_CASUAL";
        }

        private void OnMatchmakingResponse(MatchmakingResponse response)
        {
            if (response.HasErrors)
            {
                Debug.Log("PhotonMatchmaking : matchmaking failed");
                Fail();
                return;
            }

            if (OnMatchmakingSucceed != null) OnMatchmakingSucceed();
        }

        private void OnCancelResponse(MatchmakingResponse response)
        {
            if (OnMatchmakingCancelled != null) OnMatchmakingCancelled();
        }

        private void OnMatchFound(string matchId)
        {
            if (CurMatchmakingStep != MatchmakingStepType.kJoining)
                return;

            PhotonNetwork.Instance.JoinRoom(matchId);
        }

        private void OnMatchNotFound()
        {
            if (CurMatchmakingStep == MatchmakingStepType.kNone)
                return;

            Fail();
        }

        private void Fail()
        {
            CurMatchmakingStep = MatchmakingStepType.kNone;
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kNone);
            if (OnMatchmakingFailed != null) OnMatchmakingFailed();
        }

        private void OnClientState(ClientState state)
        {
            switch (state)
            {
                case ClientState.ConnectedToMaster:
                    if (!PhotonNetwork.Instance.Rejoining) StartMatchmaking(MatchmakingModeType.kFreeForAll);
                    break;
                case ClientState.Joined:
                    if (CurMatchmakingStep == MatchmakingStepType.kJoining) CurMatchmakingStep = MatchmakingStepType.kJoined;
                    break;
                case ClientState.Disconnected:
                    if (CurMatchmakingStep == MatchmakingStepType.kJoined && OnMatchCancelled != null) OnMatchCancelled();
                    CurMatchmakingStep = MatchmakingStepType.kNone;
                    break;
            }
        }

        private void OnJoinedPlayer(GAPlayer player)
        {
            var room = PhotonNetwork.Instance.LocalRoom;
            if (CurMatchmakingStep == MatchmakingStepType.kJoined && room.PlayerCount >= room.MaxPlayers)
            {
                CurMatchmakingStep = MatchmakingStepType.kNone;
                if (OnPrepareToPlay != null) OnPrepareToPlay();
            }
        }
    }
}
