// The room plugin's arena world: buff crystals (spawn, change, pickup, apply), fan points and shoutouts, retreats, and the room's state for a rejoining player.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GA.Network;
using PhotonStandIn;

namespace Player
{
    public static class NetplayWorldServer
    {
        /// <summary>The crystals up in the arena.</summary>
        public static readonly List<int> Crystals = new List<int>();

        public static void Hand()
        {
            Crystals.Clear();
            Server.Handle(CustomEventCode.ReqRetreatMount, e =>
            {
                NetplayServer.Riders.Remove(e.Sender);
                BattleMatch.Left(e.Sender);
                Server.Raise(CustomEventCode.ResRetreatMount, BattleServer.Content((byte)0), 0f, e.Sender);
            });

            Server.Handle(ExitGames.Client.Photon.LoadBalancing.EventCode.Join, e => Server.Raise(CustomEventCode.ResReJoinRoom, RoomState(Crystals.ToArray())));
        }

        /// <summary>A crystal appears, and everyone is told.</summary>
        public static void BuffSpawn(int instance)
        {
            Crystals.Add(instance);
            Server.Raise(CustomEventCode.NotiBuffRespawnAlert, BattleServer.Content(instance));
            Server.Raise(CustomEventCode.NotiBuffSpawn, BattleServer.Content(instance));
        }

        /// <summary>A rider picks a crystal up: it goes, and its buff is applied to the rider with a shout.</summary>
        public static void PickUp(int actor, int instance, int buff)
        {
            Crystals.Remove(instance);
            BattleMatch.PickedUp(actor);
            Server.Raise(CustomEventCode.NotiPickUpBuff, BattleServer.Content(actor, instance));
            Server.Raise(CustomEventCode.NotiApplyBuff, BattleServer.Content(actor, buff, (byte)1));
        }

        /// <summary>The fan points of the given riders (actor, points).</summary>
        public static void FanPoints(params int[] actorPoints)
        {
            var values = new List<object> { (byte)(actorPoints.Length / 2) };
            foreach (var value in actorPoints) values.Add(value);
            Server.Raise(CustomEventCode.NotiFanPointSync, BattleServer.Content(values.ToArray()));
        }

        public static void ShoutOut(byte index, int points, string attacker, byte inRow)
        {
            Server.Raise(CustomEventCode.NotiShoutOut, BattleServer.Content(index, points, attacker, inRow));
        }

        /// <summary>Another rider's mount leaves the arena (the rider asking is answered by ResRetreatMount).</summary>
        public static void Retreat(int actor, int mountId)
        {
            NetplayServer.Riders.Remove(actor);
            BattleMatch.Left(actor);
            Server.Raise(CustomEventCode.NotiRetreatMount, BattleServer.Content(actor, mountId));
        }

        /// <summary>The room's state as ReJoinManager reads it: game state, the crystals up, no drop weapons, the riders' mounts (hp as int) with no skills, packet counts.</summary>
        public static Hashtable RoomState(int[] crystals)
        {
            var values = new List<object> { (byte)1, (byte)crystals.Length };
            foreach (var crystal in crystals) { values.Add(crystal); values.Add(0f); }
            values.Add((byte)0);
            values.Add((byte)NetplayServer.Riders.Count);
            foreach (var rider in NetplayServer.Riders.Values)
            {
                values.AddRange(new object[] { rider.Actor, rider.MountId, rider.Position.x, rider.Position.z, rider.Direction.x, rider.Direction.z, (int)rider.Hp, (byte)0 });
            }
            values.Add(0);
            values.Add(0);
            return BattleServer.Content(values.ToArray());
        }
    }
}
