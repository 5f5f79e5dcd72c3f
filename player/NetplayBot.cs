// The room plugin's bot rider: a virtual player of the room on a mount of the meta data (the spider), played at set times over the battle's length beside the player.
using System.Linq;
using GA.Db;
using GA.Network;
using PhotonStandIn;
using UnityEngine;

namespace Player
{
    public static class NetplayBot
    {
        public const MountType Mount = MountType.Spider;
        public static readonly Vector3 Home = new Vector3(-20, 0, -20);

        /// <summary>The bot's play, in seconds from the battle's start: spawn, moves, a crystal, its skill and web, attacks while the player's mount is near, fan points with a shoutout on a kill, its retreat.</summary>
        public static void Play(int bot, float start)
        {
            var row = NetplayServer.MountRow((int)Mount);
            var skill = (int)NetplayServer.MountSkills((int)Mount).First(s => (string)s["type"] == "active")["id"];
            Server.After(start + 0.5f, () => NetplayServer.Spawn(bot, Mount, Home));
            At(start + 1.5f, bot, () => NetplayServer.Move(bot, Home + new Vector3(6, 0, 0), Vector3.right));
            Server.After(start + 3f, () => { NetplayWorldServer.BuffSpawn(0); NetplayWorldServer.BuffSpawn(1); });
            Server.After(start + 4f, () => { NetplayWorldServer.Crystals.Remove(0); Server.Raise(CustomEventCode.NotiBuffChange, BattleServer.Content(0)); });
            At(start + 4.5f, bot, () =>
            {
                var target = Target(bot);
                if (target != null) NetplayServer.Move(bot, target.Position - new Vector3(3, 0, 0), Vector3.right);
            });
            for (var t = 5f; t < 20f; t += 1f)
            {
                At(start + t, bot, () =>
                {
                    var target = Near(bot);
                    if (target != null)
                    {
                        NetplayServer.Attack(bot, target.Actor, (float)row["damage"], (byte)ParticleType.Hit_Poison);
                        if (!NetplayServer.Riders.ContainsKey(target.Actor)) Scores(bot);
                    }
                });
            }
            At(start + 5.5f, bot, () =>
            {
                Server.Raise(CustomEventCode.NotiPreActiveSkill, BattleServer.Content(bot, skill));
                Server.Raise(CustomEventCode.NotiActiveSkillStart, BattleServer.Content(bot, skill));
                var target = Near(bot);
                if (target != null) Server.Raise(CustomEventCode.NotiSkillEffect, BattleServer.Content(bot, skill, (byte)1, target.Actor, target.Hp));
                Server.Raise(CustomEventCode.NotiActiveSkillStop, BattleServer.Content(bot, skill), (float)NetplayServer.SkillRow(skill)["effect_duration"]);
            });
            At(start + 6.5f, bot, () =>
            {
                var at = NetplayServer.Riders[bot].Position;
                Server.Raise(CustomEventCode.NotiActiveDropWeapon, BattleServer.Content((int)NetplayServer.DropWeaponRow(skill)["id"], at.x, at.z, bot));
            });
            At(start + 7.5f, bot, () => NetplayWorldServer.PickUp(bot, 1, 1));
            Server.After(start + 8.5f, () => Scores(bot));
            At(start + 16f, bot, () => NetplayWorldServer.Retreat(bot, (int)Mount));
        }

        /// <summary>Runs a step of the bot's if its mount is in the arena.</summary>
        static void At(float time, int bot, System.Action step)
        {
            Server.After(time, () =>
            {
                if (NetplayServer.Riders.ContainsKey(bot)) step();
            });
        }

        /// <summary>The mount the bot goes for: another rider's in the arena.</summary>
        static NetplayServer.Rider Target(int bot)
        {
            return NetplayServer.Riders.Values.FirstOrDefault(r => r.Actor != bot);
        }

        /// <summary>The mount the bot goes for, if it is near enough to hit.</summary>
        static NetplayServer.Rider Near(int bot)
        {
            var target = Target(bot);
            return target != null && Vector3.Distance(target.Position, NetplayServer.Riders[bot].Position) <= 4f ? target : null;
        }

        /// <summary>The fan points of the riders in the room (damage dealt, 100 a kill), and a shoutout for the bot's.</summary>
        static void Scores(int bot)
        {
            var points = Server.Players.SelectMany(p => new[] { p.Actor, NetplayServer.FanPoints(p.Actor) }).ToArray();
            NetplayWorldServer.FanPoints(points);
            var name = Server.Players.First(p => p.Actor == bot).NickName;
            NetplayWorldServer.ShoutOut(0, NetplayServer.FanPoints(bot), name, (byte)(NetplayServer.Kills.ContainsKey(bot) ? NetplayServer.Kills[bot] : 0));
        }
    }
}
