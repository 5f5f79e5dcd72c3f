// Photon LoadBalancing client (working replacement): connection state, the joined room with its players, events raised to and received from the Photon server stand-in (PhotonStandIn.Server), delivered on later frames.
using System;
using PhotonStandIn;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingClient
    {
        ClientState state = ClientState.PeerCreated;

        public Action<ClientState> OnStateChangeAction;
        public Action<EventData> OnEventAction;

        public string NickName { get; set; }
        public string UserId { get; set; }
        public Room CurrentRoom { get; private set; }
        public Player LocalPlayer { get; private set; }
        public int RoundTripTime { get { return Server.RoundTripTime; } }
        public int RoundTripTimeVariance { get { return Server.RoundTripTimeVariance; } }

        public ClientState State
        {
            get { return state; }
            set
            {
                if (state == value) return;
                state = value;
                if (OnStateChangeAction != null) OnStateChangeAction(state);
            }
        }

        public LoadBalancingClient()
        {
            LocalPlayer = CreatePlayer(NickName, -1, true, null);
        }

        public bool IsConnected { get { return state != ClientState.PeerCreated && state != ClientState.Disconnected; } }

        public bool ConnectToMaster()
        {
            if (IsConnected) return true;
            State = ClientState.ConnectingToMasterserver;
            Server.Connect(this);
            return true;
        }

        public bool OpJoinOrCreateRoom(string roomName)
        {
            if (state != ClientState.ConnectedToMaster) return false;
            State = ClientState.Joining;
            Server.Join(this, roomName);
            return true;
        }

        public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable)
        {
            if (state != ClientState.Joined) return false;
            Server.Receive(this, eventCode, customEventContent as Hashtable);
            return true;
        }

        public void Disconnect()
        {
            if (!IsConnected) return;
            State = ClientState.Disconnecting;
            Server.Leave(this);
            Server.Disconnect(this);
        }

        protected internal virtual Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
        {
            return new Player(actorName, actorNumber, isLocal, actorProperties);
        }

        internal void Connected()
        {
            State = ClientState.ConnectedToMaster;
        }

        internal void Disconnected()
        {
            CurrentRoom = null;
            LocalPlayer = CreatePlayer(NickName, -1, true, null);
            State = ClientState.Disconnected;
        }

        internal void Joined(string roomName, byte maxPlayers, int actorNumber, System.Collections.Generic.IEnumerable<Seat> others)
        {
            CurrentRoom = new Room(roomName, maxPlayers);
            LocalPlayer = CreatePlayer(NickName, actorNumber, true, null);
            foreach (var seat in others)
            {
                CurrentRoom.Players[seat.Actor] = CreatePlayer(seat.NickName, seat.Actor, false, null);
            }
            CurrentRoom.Players[actorNumber] = LocalPlayer;
            State = ClientState.Joined;
            Event(EventCode.Join, actorNumber, null);
        }

        internal void Left()
        {
            CurrentRoom = null;
            LocalPlayer = CreatePlayer(NickName, -1, true, null);
            if (state == ClientState.Leaving) State = ClientState.ConnectedToMaster;
        }

        internal void OtherJoined(Seat seat)
        {
            if (CurrentRoom == null) return;
            CurrentRoom.Players[seat.Actor] = CreatePlayer(seat.NickName, seat.Actor, false, null);
            Event(EventCode.Join, seat.Actor, null);
        }

        internal void OtherLeft(int actor)
        {
            if (CurrentRoom == null) return;
            CurrentRoom.Players.Remove(actor);
            Event(EventCode.Leave, actor, null);
        }

        internal void Event(byte code, int sender, Hashtable content)
        {
            if (OnEventAction != null) OnEventAction(new EventData { Code = code, Sender = sender, CustomData = content });
        }
    }
}
