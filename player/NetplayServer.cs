// The room plugin's battle play: spawns, movement sync, auto-attacks with the victims' HP and deaths, skills and items, answered to the room's players.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GA.Network;
using Newtonsoft.Json.Linq;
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
        /// <summary>Per rider (by actor): the damage it dealt, its kills, and the items it used (by item index).</summary>
        public static readonly Dictionary<int, float> Damage = new Dictionary<int, float>();
        public static readonly Dictionary<int, int> Kills = new Dictionary<int, int>();
        static readonly Dictionary<int, Dictionary<int, int>> used = new Dictionary<int, Dictionary<int, int>>();

        public static void Hand()
        {
            Riders.Clear();
            Damage.Clear();
            Kills.Clear();
            used.Clear();
            BattleMatch.Begin(0f);

            Server.Handle(CustomEventCode.kSpawnRequest, e =>
            {
                Riders[e.Sender] = new Rider
                {
                    Actor = e.Sender,
                    MountId = (int)e.Content[(byte)1],
                    Position = new Vector3((float)e.Content[(byte)2], 0f, (float)e.Content[(byte)3]),
                    Hp = (float)MountRow((int)e.Content[(byte)1])["hp"],
                    Level = BattleMatch.Level((int)e.Content[(byte)1]),
                };
                BattleMatch.Spawned(e.Sender, Riders[e.Sender].MountId, Riders[e.Sender].Level);
                Server.Raise(CustomEventCode.kResSpawnMount, BattleServer.Content((byte)0));
            });

            Server.Handle(CustomEventCode.IMountAutoAttack, e =>
            {
                var count = (byte)e.Content[(byte)3];
                var hits = new List<object>();
                for (var i = 0; i < count; i++)
                {
                    hits.Add(e.Content[(byte)(4 + 4 * i)]);
                    hits.Add(e.Content[(byte)(5 + 4 * i)]);
                    hits.Add(e.Content[(byte)(6 + 4 * i)]);
                }
                Attack(e.Sender, hits.ToArray());
            });

            Server.Handle(CustomEventCode.RequestUseSkill, e =>
            {
                var skill = (int)e.Content[(byte)2];
                Server.Raise(CustomEventCode.ResActiveSkillStart, BattleServer.Content((byte)0, skill));
                Server.Raise(CustomEventCode.NotiActiveSkillStop, BattleServer.Content(e.Sender, skill), (float)SkillRow(skill)["effect_duration"]);
            });

            Server.Handle(CustomEventCode.RequestUseItem, e =>
            {
                var itemIndex = (int)e.Content[(byte)1];
                if (!used.ContainsKey(e.Sender)) used[e.Sender] = new Dictionary<int, int>();
                int count;
                used[e.Sender].TryGetValue(itemIndex, out count);
                var left = Held(itemIndex) - count - 1;
                if (left >= 0) used[e.Sender][itemIndex] = count + 1;
                if (left >= 0) BattleMatch.UsedItem(e.Sender, itemIndex);
                Server.Raise(CustomEventCode.ResUseItem, BattleServer.Content(left >= 0 ? (byte)0 : (byte)1, itemIndex, 1, Mathf.Max(0, left)));
            });

            NetplayWorldServer.Hand();
        }

        /// <summary>A rider's hits (victim, damage, particle)...: the room takes the damage off the victims' HP, tells the room the attack and the HP, and the dead.</summary>
        public static void Attack(int attacker, params object[] hits)
        {
            var values = new List<object> { attacker, (byte)0, (byte)(hits.Length / 3) };
            var dead = new List<int>();
            for (var i = 0; i < hits.Length; i += 3)
            {
                var victim = (int)hits[i];
                var damage = (float)hits[i + 1];
                values.AddRange(new[] { hits[i], hits[i + 1], hits[i + 2] });
                Rider rider;
                if (Riders.TryGetValue(victim, out rider) && rider.Hp > 0f)
                {
                    Damage[attacker] = (Damage.ContainsKey(attacker) ? Damage[attacker] : 0f) + Mathf.Min(damage, rider.Hp);
                    BattleMatch.Hit(attacker, victim, Mathf.Min(damage, rider.Hp));
                    rider.Hp = Mathf.Max(0f, rider.Hp - damage);
                    if (rider.Hp <= 0f) dead.Add(victim);
                }
            }
            Server.Raise(CustomEventCode.NotiAttackStart, BattleServer.Content(values.ToArray()), 0f, attacker);
            Sync();
            foreach (var victim in dead)
            {
                Riders.Remove(victim);
                Kills[attacker] = (Kills.ContainsKey(attacker) ? Kills[attacker] : 0) + 1;
                BattleMatch.Killed(victim, attacker);
                Server.Raise(CustomEventCode.NotiMountDie, BattleServer.Content(victim, attacker));
            }
        }

        /// <summary>Another player's mount enters the arena: the room is told where and at what level.</summary>
        public static void Spawn(int actor, GA.Db.MountType type, Vector3 position, byte level = 1)
        {
            Riders[actor] = new Rider { Actor = actor, MountId = (int)type, Position = position, Level = level, Hp = (float)MountRow((int)type)["hp"] };
            BattleMatch.Spawned(actor, (int)type, level);
            Server.Raise(CustomEventCode.kNotiSpawnMount, BattleServer.Content(actor, (int)type, position.x, position.z, 0f, 1f, level));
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
            Server.Raise(CustomEventCode.NotiMovementSync, BattleServer.Content(values.ToArray()));
        }

        /// <summary>The server's meta data rows (backend/retrieve_meta_data.json): a mount, a skill, a drop weapon by its skill.</summary>
        public static JToken MountRow(int id) { return Meta("mount_table").First(r => (int)r["id"] == id); }
        public static JToken SkillRow(int id) { return Meta("mountskills_table").First(r => (int)r["id"] == id); }
        public static JToken DropWeaponRow(int skill) { return Meta("dropWeapon").First(r => (int)r["skill_id"] == skill); }

        public static JToken MountSkills(int id)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(BackendData.Folder, "retrieve_mount_level_data.json")));
            return data["mount_level_data"].First(m => (int)m["id"] == id)["skills"];
        }

        /// <summary>A rider's fan points: the damage it dealt and 100 a kill.</summary>
        public static int FanPoints(int actor)
        {
            return (int)(Damage.ContainsKey(actor) ? Damage[actor] : 0f) + 100 * (Kills.ContainsKey(actor) ? Kills[actor] : 0);
        }

        static JToken Meta(string table)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(BackendData.Folder, "retrieve_meta_data.json")))["meta_data"][table];
        }

        /// <summary>The amount of that battle item the player holds (the player's record on the backend).</summary>
        static int Held(int itemIndex)
        {
            var bundle = JObject.FromObject(PlayerRecord.Bundle);
            var item = bundle.SelectTokens("$..inventory[*]").FirstOrDefault(i => (int)i["indexId"] == itemIndex);
            return item == null ? 0 : (int)item["value"];
        }
    }
}
