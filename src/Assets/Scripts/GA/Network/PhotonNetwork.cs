using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace GA.Network
{
    public class PhotonNetwork
    {
        private static PhotonNetwork instance;

        public static PhotonNetwork Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PhotonNetwork();
                }

                return instance;
            }
        }

        public LoadBalancingClient Client { get; private set; }
        public bool BattleStarted;
        public bool Rejoining { get; private set; }
        public GameDisconnectedReason DisconnectedReason = GameDisconnectedReason.kNone;

        public event Action<GAPlayer> OnJoin;
        public event Action<GAPlayer> OnLeave;
        public event Action<GameDisconnectedReason> OnDisconnected;

        public GAPlayer LocalPlayer { get { return Client.LocalPlayer as GAPlayer; } }
        public Room LocalRoom { get { return Client.CurrentRoom; } }
        public ClientState State { get { return Client.State; } }

        private PhotonNetwork()
        {
            Client = new GALoadBalancingClient();
            Client.OnEventAction += OnEvent;
            Client.OnStateChangeAction += OnStateChange;
        }

        public bool ConnectToServer()
        {
            DisconnectedReason = GameDisconnectedReason.kNone;
            Client.NickName = GSAccount.GetDisplayName();
            return Client.ConnectToMaster();
        }

        public bool JoinRoom(string roomName)
        {
            return Client.OpJoinOrCreateRoom(roomName);
        }

        public void Send(GAPacket packet)
        {
            Debug.Log("[PhotonNetwork] Send " + packet);
            Client.OpRaiseEvent(packet.Code, packet.Data, packet.Reliable);
        }

        public void Disconnect()
        {
            Disconnect(GameDisconnectedReason.kNone);
        }

        public void Disconnect(GameDisconnectedReason reason)
        {
            DisconnectedReason = reason;
            BattleStarted = false;
            Client.Disconnect();
        }

        private void OnEvent(EventData eventData)
        {
            switch (eventData.Code)
            {
                case EventCode.Join:
                    if (OnJoin != null) OnJoin(LocalRoom.GetPlayer(eventData.Sender) as GAPlayer);
                    break;
                case EventCode.Leave:
                    if (OnLeave != null) OnLeave(null);
                    break;
                default:
                    var packet = new GAPacket(eventData.Code, eventData.CustomData);
                    Debug.Log("[PhotonNetwork] Receive " + packet);
                    PacketHandler.Instance.Handle(packet);
                    break;
            }
        }

        private void OnStateChange(ClientState state)
        {
            Debug.Log("[PhotonNetwork] " + state);
            if (state == ClientState.Disconnected && OnDisconnected != null)
            {
                OnDisconnected(DisconnectedReason);
            }
            if (state == ClientState.Disconnected)
            {
                Rejoining = BattleStarted && ReJoinManager.Instance != null;
                if (Rejoining) Client.ConnectToMaster();
            }
            if (state == ClientState.ConnectedToMaster && Rejoining) JoinRoom(ReJoinManager.Instance.roomName);
            if (state == ClientState.Joined) Rejoining = false;
        }
    }
}
