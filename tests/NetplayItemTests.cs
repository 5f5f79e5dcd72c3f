using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Db;
using GA.Network;
using Player;
using PhotonStandIn;
using Prirofen.Gamesparks.Modules.Inventory;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The battle's items, zones and drop weapons between the local bear and another rider's mount.</summary>
    public class NetplayItemTests : NetplayTest
    {
        [Fact]
        public void TheItemButtonUsesTheEquippedPotionAndTheAnswerStartsItsSkillAndSetsTheAmount()
        {
            ToArena();
            Player.Scenes.Modules();
            Engine.Step();
            PlayerRecord.AddRewards(ChestBackend.Rewards("ChestSilver"));
            Engine.Run(0.1f);
            ConsumableModule.EquipBattleConsumable((int)MountType.Bear, 1);
            BothSpawned(MountType.Wolf, new Vector3(20, 0, 20));
            Engine.Run(0.6f);
            var button = Object.FindObjectOfType<NetworkItemBtnLogic>();
            Assert.Equal("4", button.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Engine.Tap(button.gameObject);
            Engine.Run(0.2f);

            var request = Server.Events.Last(e => e.Code == CustomEventCode.RequestUseItem);
            Assert.Equal(1, request.Content[(byte)1]);
            var start = Server.Events.Last(e => e.Code == CustomEventCode.ReqActiveSkillStart);
            Assert.Equal((int)SkillType.MoveSpeedUp, start.Content[(byte)2]);
            var stats = Local.mount.GetComponent<MountStats>();
            Assert.True(stats.GetSkill(SkillType.MoveSpeedUp).activate);
            Assert.Equal(3, stats.ItemSettings.itemList[0].itemAmount);
            Assert.Equal("3", button.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void TheChargeImpactZoneSendsItsDamageForTheEnemyInside()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(-20, 0, -19));
            Server.Raise(CustomEventCode.NotiActiveSkillStop, Content(Local.ID, (int)SkillType.Charge));
            Assert.True(Engine.RunUntil(() => Server.Events.Any(e => e.Code == CustomEventCode.BattleMasterEventCode), 1f));

            var zone = Server.Events.First(e => e.Code == CustomEventCode.BattleMasterEventCode);
            Assert.Equal((byte)BattleMasterEventCode.SkillZone, zone.Content[(byte)2]);
            Assert.Equal(other.Actor, zone.Content[(byte)4]);
            Assert.Equal(Local.mount.GetComponent<MountStats>().GetSkill(SkillType.Charge).damage, zone.Content[(byte)5]);
        }

        [Fact]
        public void ADroppedWebLiesForItsTableDurationAndADroppedFireBurnsAPath()
        {
            ToArena();
            BothSpawned(MountType.Spider, new Vector3(20, 0, 20));
            Server.Raise(CustomEventCode.NotiActiveDropWeapon, Content((int)DropWeaponType.Web, 5f, 5f, other.Actor));
            Engine.Run(0.1f);
            var web = Object.FindObjectsOfType<ZoneObject>().Single(z => z.name.StartsWith("Zone_Web"));
            Assert.Equal(5f, web.transform.position.x);
            Assert.Equal(6f, web.transform.localScale.x);
            Engine.Run(4.5f);
            Assert.True(web == null);

            Server.Raise(CustomEventCode.NotiActiveDropWeapon, Content((int)DropWeaponType.Fire, -5f, 5f, other.Actor));
            Engine.Run(0.1f);
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("FirePath") && p.isPlaying);
        }
            [Fact]
        public void ARemoteScorpionBurrowsOutOfSightWithoutAttacksAndComesUpWhenItsBurrowEnds()
        {
            ToArena();
            BothSpawned(MountType.Scorpion, new Vector3(20, 0, 20));
            Server.Raise(CustomEventCode.NotiActiveSkillStart, Content(other.Actor, (int)SkillType.Burrow));
            Engine.Run(0.5f);
            Assert.Equal(LayerValues.Invisible, Remote.mount.layer);
            Assert.False(Remote.mount.GetComponent<MountAttack>().enabled);

            Engine.Run(4.5f);
            Assert.Equal(LayerValues.Mount, Remote.mount.layer);
            Assert.DoesNotContain(Server.Events, e => e.Code == CustomEventCode.NETWORK_RPC);
        }

        [Fact]
        public void ARemoteBoltFormAndDiveLeaveTheirZonesAndAFirewallStopsTheRidersAttacksTillItCools()
        {
            ToArena();
            BothSpawned(MountType.Horse, new Vector3(20, 0, 20));
            Server.Raise(CustomEventCode.NotiActiveSkillStart, Content(other.Actor, (int)SkillType.BoltForm));
            Engine.Run(0.1f);
            Assert.Contains(Object.FindObjectsOfType<ZoneObject>(), z => z.name.StartsWith("Zone_Thunder") && z.transform.position == Remote.mount.transform.position);

            var phoenix = Server.AddPlayer("Blaze");
            NetplayServer.Spawn(phoenix.Actor, MountType.Phoenix, new Vector3(-20, 0, 20));
            var dragon = Server.AddPlayer("Cinder");
            NetplayServer.Spawn(dragon.Actor, MountType.Dragon, new Vector3(20, 0, -20));
            Engine.Run(0.2f);
            Server.Raise(CustomEventCode.NotiActiveSkillStart, Content(phoenix.Actor, (int)SkillType.DiveForward));
            Server.Raise(CustomEventCode.NotiActiveSkillStart, Content(dragon.Actor, (int)SkillType.Firewall));
            Engine.Run(0.1f);
            Assert.Contains(Object.FindObjectsOfType<ZoneObject>(), z => z.name.StartsWith("Zone_Explosion"));
            var dragonMount = ((GAPlayer)PhotonNetwork.Instance.LocalRoom.GetPlayer(dragon.Actor)).mount;
            Assert.False(dragonMount.GetComponent<MountAttack>().enabled);
            Engine.Run(4.5f);
            Assert.True(dragonMount.GetComponent<MountAttack>().enabled);
        }

        [Fact]
        public void ASkillEffectOnTheLocalMountStunsItOnABurrowStrikeAndFlashesItOnABeam()
        {
            ToArena();
            BothSpawned(MountType.Unicorn, new Vector3(20, 0, 20));
            Engine.Run(1f);
            Server.Raise(CustomEventCode.NotiSkillEffect, Content(other.Actor, (int)SkillType.BurrowStrike, (byte)1, Local.ID, 40f));
            Engine.Run(0.1f);
            Assert.False(Local.mount.GetComponent<MountAttack>().enabled);
            Engine.Run(3f);
            Assert.True(Local.mount.GetComponent<MountAttack>().enabled);

            Server.Raise(CustomEventCode.NotiSkillEffect, Content(other.Actor, (int)SkillType.RainbowBeam, (byte)1, Local.ID, 30f));
            Engine.Run(0.1f);
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("Hit_RainbowBeam") && p.isPlaying);
        }
    }
}
