// The room plugin's battle play: spawns, movement sync, auto-attacks with the victims' HP and deaths, skills and items, answered to the room's players.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GA.Network;
using PhotonStandIn;
using UnityEngine;

namespace Player
{
    public static class NetplayServer
    {
        /// <summary>A player's mount as the server holds it.</summary>
        public class Rider
        {
            public int Actor;
            public int MountId;
            public byte Level = 1;
            public Vector3 Position;
            public Vector3 Direction = Vector3.forward;
            public float Hp = 600f;
        }

        public static readonly Dictionary<int, Rider> Riders = new Dictionary<int, Rider>();
        public static int ItemAmount = 3;

        public static void Hand()
        {
            Riders.Clear();
            ItemAmount = 3;

            Server.Handle(CustomEventCode.kSpawnRequest, e =>
            {
                Riders[e.Sender] = new Rider
                {
                    Actor = e.Sender,
                    MountId = (int)e.Content[(byte)1],
                    Position = new Vector3((float)e.Content[(byte)2], 0f, (float)e.Content[(byte)3]),
                };
                Server.Raise(CustomEventCode.kResSpawnMount, Content((byte)0));
            });

            Server.Handle(CustomEventCode.IMountAutoAttack, e =>
            {
                var count = (byte)e.Content[(byte)3];
                var values = new List<object> { e.Sender, (byte)0, count };
                var dead = new List<int>();
                for (var i = 0; i < count; i++)
                {
                    var victim = (int)e.Content[(byte)(4 + 4 * i)];
                    var damage = (float)e.Content[(byte)(5 + 4 * i)];
                    values.Add(victim);
                    values.Add(damage);
                    values.Add(e.Content[(byte)(6 + 4 * i)]);
                    Rider rider;
                    if (Riders.TryGetValue(victim, out rider) && rider.Hp > 0f)
                    {
                        rider.Hp = Mathf.Max(0f, rider.Hp - damage);
                        if (rider.Hp <= 0f) dead.Add(victim);
                    }
                }
                Server.Raise(CustomEventCode.NotiAttackStart, Content(values.ToArray()), 0f, e.Sender);
                Sync();
                foreach (var victim in dead)
                {
                    Riders.Remove(victim);
                    Server.Raise(CustomEventCode.NotiMountDie, Content(victim, e.Sender));
                }
            });

            Server.Handle(CustomEventCode.RequestUseSkill, e =>
            {
                Server.Raise(CustomEventCode.ResActiveSkillStart, Content((byte)0, (int)e.Content[(byte)2]));
            });

            Server.Handle(CustomEventCode.RequestUseItem, e =>
            {
                var itemIndex = (int)e.Content[(byte)1];
                ItemAmount--;
                Server.Raise(CustomEventCode.ResUseItem, Content(ItemAmount >= 0 ? (byte)0 : (byte)1, itemIndex, 1, Mathf.Max(0, ItemAmount)));
            });

            NetplayServer2.Hand();
        }

        /// <summary>Another player's mount enters the arena: the room is told where and at what level.</summary>
        public static void Spawn(int actor, GA.Db.MountType type, Vector3 position, byte level = 1)
        {
            Riders[actor] = new Rider { Actor = actor, MountId = (int)type, Position = position, Level = level };
            Server.Raise(CustomEventCode.kNotiSpawnMount, Content(actor, (int)type, position.x, position.z, 0f, 1f, level));
        }

        /// <summary>A player's mount moves (and heads that way); the room gets the positions and HP of every mount.</summary>
        public static void Move(int actor, Vector3 position, Vector3 direction)
        {
            Riders[actor].Position = position;
            Riders[actor].Direction = direction;
            Sync();
        }

        public static void Sync()
        {
            var values = new List<object> { (long)(Time.time * 1000f), (byte)Riders.Count };
            foreach (var rider in Riders.Values)
            {
                values.AddRange(new object[] { rider.Actor, 0, rider.Position.x, rider.Position.z, rider.Direction.x, rider.Direction.z, rider.Direction.x, rider.Direction.z, rider.Hp });
            }
            Server.Raise(CustomEventCode.NotiMovementSync, Content(values.ToArray()));
        }

        static Hashtable Content(params object[] values)
        {
            var table = new Hashtable();
            for (var i = 0; i < values.Length; i++) table[(byte)(i + 1)] = values[i];
            return table;
        }
    }
}
