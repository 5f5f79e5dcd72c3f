// The room plugin's log of the battle as the room saw it, per rider: each mount it spawned (time, level, damage done and taken, kills, its killer, the item used), the crystals it picked up; the match JSON of a rider at the end (the MATCH_END payload).
using System.Collections.Generic;
using System.Linq;
using PhotonStandIn;
using UnityEngine;

namespace Player
{
    public static class BattleMatch
    {
        /// <summary>One mount of a rider, from its spawn to its death, retreat or the battle's end.</summary>
        class Use
        {
            public int MountId;
            public int Level;
            public long SpawnTime;
            public long EndTime = -1;
            public float DamageDone;
            public readonly Dictionary<int, float> DamageTo = new Dictionary<int, float>();
            public float DamageTaken;
            public int Item;
            public int ItemUses;
            public readonly List<Use> Kills = new List<Use>();
            public Use KilledBy;
        }

        static readonly Dictionary<int, List<Use>> rides = new Dictionary<int, List<Use>>();
        static readonly Dictionary<int, int> pickUps = new Dictionary<int, int>();
        static float start;

        /// <summary>A new battle, which starts in that many seconds (times count from its start).</summary>
        public static void Begin(float countDown)
        {
            rides.Clear();
            pickUps.Clear();
            start = Time.time + countDown;
        }

        /// <summary>The level of the mount in the player's record.</summary>
        public static byte Level(int mountId)
        {
            object mount;
            return PlayerRecord.Dict(PlayerRecord.Bundle, "mounts").TryGetValue(((GA.Db.MountType)mountId).ToString(), out mount) ? (byte)PlayerRecord.Long((Dictionary<string, object>)mount, "level") : (byte)1;
        }

        static long Now { get { return (long)((Time.time - start) * 1000f); } }

        /// <summary>The rider's mount in the arena, if any.</summary>
        static Use Current(int actor)
        {
            List<Use> uses;
            return rides.TryGetValue(actor, out uses) && uses.Count > 0 && uses[uses.Count - 1].EndTime < 0 ? uses[uses.Count - 1] : null;
        }

        public static void Spawned(int actor, int mountId, int level)
        {
            Left(actor);
            if (!rides.ContainsKey(actor)) rides[actor] = new List<Use>();
            rides[actor].Add(new Use { MountId = mountId, Level = level, SpawnTime = Now });
        }

        public static void Hit(int attacker, int victim, float damage)
        {
            var by = Current(attacker);
            var taken = Current(victim);
            if (taken != null) taken.DamageTaken += damage;
            if (by != null)
            {
                by.DamageDone += damage;
                float to;
                by.DamageTo.TryGetValue(victim, out to);
                by.DamageTo[victim] = to + damage;
            }
        }

        public static void Killed(int victim, int killer)
        {
            var by = Current(killer);
            var to = Current(victim);
            if (to == null) return;
            if (by != null) by.Kills.Add(to);
            to.KilledBy = by;
            Left(victim);
        }

        public static void Left(int actor)
        {
            var use = Current(actor);
            if (use != null) use.EndTime = Now;
        }

        public static void UsedItem(int actor, int itemIndex)
        {
            var use = Current(actor);
            if (use == null) return;
            use.Item = itemIndex;
            use.ItemUses++;
        }

        public static void PickedUp(int actor)
        {
            int count;
            pickUps.TryGetValue(actor, out count);
            pickUps[actor] = count + 1;
        }

        static Dictionary<string, object> Kill(Use use)
        {
            return new Dictionary<string, object> { { "opp_mount_index_id", use == null ? 0 : use.MountId }, { "mount_level", use == null ? 0 : use.Level } };
        }

        /// <summary>The rider's match JSON: the result's fields (place, prestige, gold, balances), the player's mounts and levels (its record), and the mounts it rode, kills, deaths and damage as the room saw them.</summary>
        public static string Json(int actor, Dictionary<string, object> result)
        {
            foreach (var rider in rides.Keys.ToList()) Left(rider);
            List<Use> uses;
            if (!rides.TryGetValue(actor, out uses)) uses = new List<Use>();
            int crystals;
            pickUps.TryGetValue(actor, out crystals);
            var kills = uses.SelectMany(u => u.Kills).ToList();
            var mounts = PlayerRecord.Dict(PlayerRecord.Bundle, "mounts").Values.Cast<Dictionary<string, object>>().Where(m => (bool)m["owned"]).ToList();
            var json = new Dictionary<string, object>(result)
            {
                { "total_cheer_points", NetplayServer.FanPoints(actor) },
                { "number_of_final_blows", kills.Count },
                { "buffs_captured", crystals },
                { "mount_id", string.Join(",", mounts.Select(m => (int)System.Enum.Parse(typeof(GA.Db.MountType), (string)m["type"]))) },
                { "mount_level", string.Join(",", mounts.Select(m => m["level"])) },
                { "number_of_mounts", mounts.Count },
                { "player_stats", new Dictionary<string, object> { { "kills", kills.Count }, { "death", uses.Count(u => u.KilledBy != null) }, { "buffs_captured", crystals } } },
                { "mount_stats", uses.GroupBy(u => u.MountId).Select(g => new Dictionary<string, object> { { "mount_id", g.Key }, { "kills", g.Sum(u => u.Kills.Count) }, { "buffs_captured", 0 } }).ToList() },
                { "mount_instance_use", uses.Select(u => new Dictionary<string, object>
                    {
                        { "mount_index_id", u.MountId }, { "spawn_time", u.SpawnTime }, { "end_time", u.EndTime }, { "total_time", u.EndTime - u.SpawnTime },
                        { "cheer_points_earned", u.DamageDone + 100f * u.Kills.Count }, { "damage_done", u.DamageDone }, { "damage_taken", u.DamageTaken },
                        { "equipped_potion", u.Item }, { "equipped_potion_use_count", u.ItemUses },
                        { "kill_list", u.Kills.Select(Kill).ToList() }, { "killed_by", Kill(u.KilledBy) },
                    }).ToList() },
                { "total_kill_list", kills.Select(Kill).ToList() },
            };
            var others = Server.Players.Where(p => p.Actor != actor).ToList();
            for (var i = 0; i < 3; i++)
            {
                var other = i < others.Count ? others[i].Actor : 0;
                json["damage_to_player" + (i + 2)] = (int)uses.Sum(u => u.DamageTo.ContainsKey(other) ? u.DamageTo[other] : 0f);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }
    }
}
