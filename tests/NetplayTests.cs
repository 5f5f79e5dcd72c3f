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
        public void PickingAMountSendsTheSpawnAndTheRoomsAnswersBringTheMountsIn()
        {
            ToArena();
            picker.FinishedSelection((int)MountType.Bear);
            Engine.Run(0.2f);

            var spawn = Sent(CustomEventCode.kSpawnRequest);
            Assert.Equal((int)MountType.Bear, spawn.Content[(byte)1]);
            Assert.Equal(-20f, spawn.Content[(byte)2]);
            Assert.True(Local.mount.activeSelf);
            Assert.True(Local.networkMountManager.IsLocalPlayer);

            NetplayServer.Spawn(other.Actor, MountType.Wolf, new Vector3(5, 0, 7), 3);
            Engine.Run(0.2f);
            Assert.Equal(new Vector3(5, 0, 7), Remote.mount.transform.position);
            Assert.Equal(3, Remote.networkMountManager.GetMountLevel());
            Assert.False(Remote.networkMountManager.IsLocalPlayer);
            Assert.Same(Remote.mount, Object.FindObjectOfType<MountsContainer>().mountObjectList[other.Actor]);
        }

        [Fact]
        public void MovementSyncMovesTheOtherMountAndSetsItsHp()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(-20, 0, -19));
            NetplayServer.Riders[other.Actor].Hp = 70f;
            NetplayServer.Move(other.Actor, new Vector3(3, 0, 4), Vector3.left);
            Engine.Run(0.2f);

            Assert.Equal(new Vector3(3, 0, 4), Remote.mount.transform.position);
            Assert.True(Vector3.Angle(Vector3.left, Remote.mount.transform.forward) < 0.1f);
            Assert.Equal(70f, Remote.mount.GetComponent<MountStats>().Hp);
        }

        [Fact]
        public void ADeadMountIsTakenOutColouredByItsKillerAndTheLocalPlayerPicksAgain()
        {
            ToArena();
            BothSpawned(MountType.Wolf, new Vector3(-20, 0, -19));
            var mine = Local.mount;
            Server.Raise(CustomEventCode.NotiMountDie, new ExitGames.Client.Photon.Hashtable { { (byte)1, Local.ID }, { (byte)2, other.Actor } });
            Engine.Run(2f);

            Assert.Equal(PlayerColor.FindScene().GetColor(1), Local.killerColor);
            Assert.True(mine == null);
            Assert.False(Object.FindObjectOfType<MountsContainer>().mountObjectList.ContainsKey(Local.ID));
            Assert.True(GameObject.Find("Canvas/MountSelection") != null);
        }
    }
}
