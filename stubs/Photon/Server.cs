// Photon realtime server with the game's room plugin (plain stand-in): in process, no network; one room whose players are the connected client and the seats the player program or a test adds (the room ends, its seats with it, when its last client leaves); events the client raises go to the handlers registered per event code, which answer with events to the room's players (a client joining again after a drop is handed to the handler of EventCode.Join); with none, nothing answers. Everything arrives on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityStandIn;

namespace PhotonStandIn
{
    /// <summary>A player seated in the room by the server (another client or a virtual player of the plugin).</summary>
    public class Seat
    {
        public int Actor;
        public string NickName;
    }

    /// <summary>An event a client raised, as the server received it.</summary>
    public class RoomEvent
    {
        public int Sender;
        public byte Code;
        public Hashtable Content;
    }

    public static class Server
    {
        class Pending
        {
            public float time;
            public Action action;
        }

        static readonly Dictionary<byte, Action<RoomEvent>> handlers = new Dictionary<byte, Action<RoomEvent>>();
        static readonly List<RoomEvent> events = new List<RoomEvent>();
        static readonly List<Seat> seats = new List<Seat>();
        static readonly List<LoadBalancingClient> connected = new List<LoadBalancingClient>();
        static readonly Dictionary<LoadBalancingClient, int> inRoom = new Dictionary<LoadBalancingClient, int>();
        static readonly Dictionary<LoadBalancingClient, int> away = new Dictionary<LoadBalancingClient, int>();
        static readonly List<Pending> pending = new List<Pending>();
        static int actors;

        static Server()
        {
            Engine.Resetting += Reset;
            Engine.Frame += Deliver;
        }

        /// <summary>While true, connecting fails (the client ends disconnected).</summary>
        public static bool Offline { get; set; }

        public static byte MaxPlayers { get; set; } = 4;
        public static int RoundTripTime { get; set; } = 60;
        public static int RoundTripTimeVariance { get; set; } = 5;

        /// <summary>The room's name once a client joined it.</summary>
        public static string RoomName { get; private set; }

        /// <summary>The events received from the clients, oldest first.</summary>
        public static IReadOnlyList<RoomEvent> Events { get { return events; } }

        /// <summary>The room's players: seats and joined clients, by actor number.</summary>
        public static IEnumerable<Seat> Players
        {
            get { return seats.Concat(inRoom.Select(c => new Seat { Actor = c.Value, NickName = c.Key.NickName })).OrderBy(s => s.Actor); }
        }

        /// <summary>Answers the events of that code that clients raise.</summary>
        public static void Handle(byte eventCode, Action<RoomEvent> handler) { handlers[eventCode] = handler; }

        /// <summary>Sends an event to every client in the room, on a later frame (or after that many seconds of game time).</summary>
        public static void Raise(byte eventCode, Hashtable content, float delay = 0f, int sender = 0)
        {
            After(delay, () =>
            {
                foreach (var client in inRoom.Keys.ToList()) client.Event(eventCode, sender, content);
            });
        }

        /// <summary>Seats another player in the room; the clients in it see them join.</summary>
        public static Seat AddPlayer(string nickName)
        {
            var seat = new Seat { Actor = ++actors, NickName = nickName };
            seats.Add(seat);
            After(0f, () =>
            {
                foreach (var client in inRoom.Keys.ToList()) client.OtherJoined(seat);
            });
            return seat;
        }

        /// <summary>The connection drops: every client ends disconnected; the room keeps their seats until they join it again.</summary>
        public static void Drop()
        {
            After(0f, () =>
            {
                foreach (var client in connected.ToList())
                {
                    if (inRoom.ContainsKey(client)) away[client] = inRoom[client];
                    inRoom.Remove(client);
                    connected.Remove(client);
                    client.Disconnected();
                }
            });
        }

        /// <summary>Runs an action on the server after that many seconds of game time (0: the next frame).</summary>
        public static void After(float seconds, Action action)
        {
            pending.Add(new Pending { time = UnityEngine.Time.time + seconds, action = action });
        }

        public static void Reset()
        {
            foreach (var client in connected.ToList()) client.Disconnected();
            handlers.Clear();
            events.Clear();
            seats.Clear();
            connected.Clear();
            inRoom.Clear();
            away.Clear();
            pending.Clear();
            actors = 0;
            Offline = false;
            MaxPlayers = 4;
            RoundTripTime = 60;
            RoundTripTimeVariance = 5;
            RoomName = null;
        }

        internal static void Connect(LoadBalancingClient client)
        {
            After(0f, () =>
            {
                if (Offline)
                {
                    client.Disconnected();
                    return;
                }
                if (!connected.Contains(client)) connected.Add(client);
                client.Connected();
            });
        }

        internal static void Disconnect(LoadBalancingClient client)
        {
            LeaveNow(client);
            connected.Remove(client);
            client.Disconnected();
        }

        internal static void Join(LoadBalancingClient client, string roomName)
        {
            After(0f, () =>
            {
                if (!connected.Contains(client)) return;
                RoomName = roomName;
                int actor;
                var back = away.TryGetValue(client, out actor);
                if (!back) actor = ++actors;
                away.Remove(client);
                foreach (var other in inRoom.Keys.ToList()) other.OtherJoined(new Seat { Actor = actor, NickName = client.NickName });
                var others = seats.Concat(inRoom.Select(c => new Seat { Actor = c.Value, NickName = c.Key.NickName })).ToList();
                inRoom[client] = actor;
                client.Joined(roomName, MaxPlayers, actor, others);
                Action<RoomEvent> handler;
                if (back && handlers.TryGetValue(EventCode.Join, out handler)) handler(new RoomEvent { Sender = actor, Code = EventCode.Join, Content = new Hashtable() });
            });
        }

        internal static void Leave(LoadBalancingClient client)
        {
            After(0f, () =>
            {
                LeaveNow(client);
                client.Left();
            });
        }

        static void LeaveNow(LoadBalancingClient client)
        {
            int actor;
            if (!inRoom.TryGetValue(client, out actor)) return;
            inRoom.Remove(client);
            foreach (var other in inRoom.Keys.ToList()) other.OtherLeft(actor);
            if (inRoom.Count == 0) seats.Clear();
        }

        internal static void Receive(LoadBalancingClient client, byte eventCode, Hashtable content)
        {
            var received = new RoomEvent { Sender = inRoom.ContainsKey(client) ? inRoom[client] : 0, Code = eventCode, Content = content ?? new Hashtable() };
            After(0f, () =>
            {
                events.Add(received);
                Action<RoomEvent> handler;
                if (handlers.TryGetValue(eventCode, out handler)) handler(received);
            });
        }

        static void Deliver()
        {
            var now = UnityEngine.Time.time;
            var due = pending.Where(p => p.time <= now).ToList();
            foreach (var p in due)
            {
                pending.Remove(p);
                p.action();
            }
        }
    }
}
