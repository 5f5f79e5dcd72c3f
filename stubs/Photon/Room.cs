// Photon LoadBalancing client (working replacement): the room the client joined, with its players by actor number.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class Room
    {
        public string Name { get; private set; }
        public byte MaxPlayers { get; set; }
        public Dictionary<int, Player> Players { get; private set; }
        public int PlayerCount { get { return Players.Count; } }

        protected internal Room(string name, byte maxPlayers)
        {
            Name = name;
            MaxPlayers = maxPlayers;
            Players = new Dictionary<int, Player>();
        }

        public Player GetPlayer(int id)
        {
            Player player;
            Players.TryGetValue(id, out player);
            return player;
        }
    }
}
