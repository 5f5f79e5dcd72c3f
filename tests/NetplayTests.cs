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
    public class NetplayTests : GameTest
    {
        MountSelectionState picker;
        Seat other;

        /// <summary>The battle fixture: a logged-in player in a room with another rider, the arena's play objects, and the mount picker's state listening to the room.</summary>
        void ToArena()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            other = Server.AddPlayer("Ash");
            PhotonNetwork.Instance.ConnectToServer();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.Instance.State == ClientState.Joined, 5f));
            Engine.RegisterScene("Netplay", Player.Scenes.Netplay);
            Engine.LoadScene("Netplay");
            Engine.Run(0.1f);
            Remote.BattleId = 1;
            picker = new MountSelectionState();
            picker.RegisterNetworkEvent();
            new InBattleState().RegisterNetworkEvent();
        }

        static GAPlayer Local { get { return PhotonNetwork.Instance.LocalPlayer; } }
        GAPlayer Remote { get { return (GAPlayer)PhotonNetwork.Instance.LocalRoom.GetPlayer(other.Actor); } }

        static RoomEvent Sent(byte code) { return Server.Events.Last(e => e.Code == code); }

        /// <summary>The local player on a bear, and the other rider's wolf spawned beside it.</summary>
        void BothSpawned()
        {
            picker.FinishedSelection((int)MountType.Bear);
            NetplayServer.Spawn(other.Actor, MountType.Wolf, new Vector3(-20, 0, -19), 3);
            Engine.Run(0.2f);
        }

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
            BothSpawned();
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
            BothSpawned();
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
