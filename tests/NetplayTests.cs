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
    public class NetplayTests : NetplayTest
    {
        static RoomEvent Sent(byte code) { return Server.Events.Last(e => e.Code == code); }

        [Fact]
        public void PickingAMountSendsTheSpawnAndTheRoomsAnswerBringsTheMountIn()
        {
            ToArena();
            picker.FinishedSelection((int)MountType.Bear);
            Engine.Run(0.2f);

            var spawn = Sent(CustomEventCode.kSpawnRequest);
            Assert.Equal((int)MountType.Bear, spawn.Content[(byte)1]);
            Assert.Equal(-20f, spawn.Content[(byte)2]);
            Assert.True(Local.mount.activeSelf);
            Assert.True(Local.networkMountManager.IsLocalPlayer);
        }

        [Fact]
        public void ADeadMountIsTakenOutColouredByItsKillerAndTheLocalPlayerPicksAgain()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(-20, 0, -19));
            var mine = Local.mount;
            Server.Raise(CustomEventCode.NotiMountDie, new ExitGames.Client.Photon.Hashtable { { (byte)1, Local.ID }, { (byte)2, other.Actor } });
            Engine.Run(2f);
            Server.Raise(CustomEventCode.NotiSkillEffect, Content(other.Actor, (int)SkillType.BurrowStrike, (byte)1, Local.ID, 40f));
            Engine.Run(0.1f);

            Assert.Equal(PlayerColor.FindScene().GetColor(1), Local.killerColor);
            Assert.True(mine == null);
            Assert.False(Object.FindObjectOfType<MountsContainer>().mountObjectList.ContainsKey(Local.ID));
            Assert.True(GameObject.Find("Canvas/MountSelection") != null);
        }
    }
}
