using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Db;
using GA.Network;
using Player;
using PhotonStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The battle's play between the local bear and another rider's mount: attacks, skills, items, zones and drops.</summary>
    public class NetplayPlayTests : NetplayTest
    {
        [Fact]
        public void TheLocalBearAutoAttacksTheMountBeforeItAndAPoisonedHitPoisonsTheVictim()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(-20, 0, -19));
            Assert.True(Engine.RunUntil(() => Server.Events.Any(e => e.Code == CustomEventCode.IMountAutoAttack), 5f));
            Engine.Run(0.2f);

            var attack = Server.Events.First(e => e.Code == CustomEventCode.IMountAutoAttack);
            Assert.Equal((byte)1, attack.Content[(byte)3]);
            Assert.Equal(other.Actor, attack.Content[(byte)4]);
            Assert.Equal(10f, attack.Content[(byte)5]);
            Assert.Equal((byte)7, attack.Content[(byte)6]);
            Assert.True(Remote.mount.GetComponent<MountStats>().Hp < 600f);
            Assert.Equal(NetplayServer.Riders[other.Actor].Hp, Remote.mount.GetComponent<MountStats>().Hp);

            var poisoned = Local.mount.transform.Find("Particles/MountPoisoned").GetComponent<ParticleSystem>();
            Assert.False(poisoned.isPlaying);
            Server.Raise(CustomEventCode.NotiAttackStart, Content(other.Actor, (byte)0, (byte)1, Local.ID, 12f, (byte)ParticleType.Hit_Poison));
            Engine.Run(0.1f);
            Assert.True(poisoned.isPlaying);
        }
            [Fact]
        public void TheSkillButtonSendsTheSkillAndTheRoomsNoticesStartAndStopSkillsOnTheirMounts()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(0, 0, 10));
            Engine.Run(0.2f);
            var button = Object.FindObjectOfType<NetworkSkillBtnLogic>();
            Engine.Tap(button.gameObject);
            Engine.Run(0.1f);

            var request = Server.Events.Last(e => e.Code == CustomEventCode.RequestUseSkill);
            Assert.Equal((int)SkillType.Charge, request.Content[(byte)2]);
            var charge = Local.mount.GetComponent<MountStats>().GetSkill(SkillType.Charge);
            Assert.True(charge.activate);

            Server.Raise(CustomEventCode.NotiActiveSkillStop, Content(Local.ID, (int)SkillType.Charge));
            Engine.Run(0.1f);
            Assert.NotNull(Object.FindObjectsOfType<ZoneObject>().FirstOrDefault(z => z.gameObject.activeInHierarchy));

            Server.Raise(CustomEventCode.NotiActiveSkillStart, Content(other.Actor, (int)SkillType.Pounce));
            Engine.Run(0.1f);
            Assert.Equal(LayerValues.Invisible, Remote.mount.layer);
            Engine.Run(4.5f);
            Assert.Equal(LayerValues.Mount, Remote.mount.layer);
            Assert.True(Remote.mount.GetComponent<MountStats>().GetSkill(SkillType.Pounce).cooling);
        }
    }
}
