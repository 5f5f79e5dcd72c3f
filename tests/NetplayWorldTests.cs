using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Db;
using GA.Network;
using Player;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class NetplayWorldTests : NetplayTest
    {
        static GAPlayer Rider(int actor) { return (GAPlayer)PhotonNetwork.Instance.LocalRoom.GetPlayer(actor); }
        static BattleSceneManager Manager { get { return Object.FindObjectOfType<BattleSceneManager>(); } }
        static BuffPickupController[] Crystals { get { return Object.FindObjectOfType<BuffPickupsManager>().pickups; } }

        /// <summary>The test arena with another rider; both mounts spawned, the other far off.</summary>
        void ToArenaWithTheOtherFarOff()
        {
            ToArena();
            Remote.BattleId = 2;
            BothSpawned(MountType.Wolf, new Vector3(20, 0, 20));
        }

        /// <summary>The real battle after its countdown, with the local mount spawned from the mount menu.</summary>
        void ToBattle()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "BattleScene", 5f));
            Engine.Tap("Canvas/MountSelection/Slot0/Button");
            Engine.Tap("Canvas/MountSelection/Spawn");
            Assert.True(Engine.RunUntil(() => Local.mount != null && Local.mount.activeSelf, 2f));
        }

        [Fact]
        public void CrystalsShowAndHideAndTheirBuffIsAppliedWithItsShout()
        {
            ToBattle();
            Assert.All(Crystals, c => Assert.False(c.gameObject.activeSelf));
            var ash = PhotonNetwork.Instance.LocalRoom.Players.Values.First(p => p.NickName == "Ash").ID;
            NetplayServer.Spawn(ash, MountType.Wolf, new Vector3(5, 0, 7));
            Engine.Run(0.2f);
            var damage = Rider(ash).mount.GetComponent<MountStats>().Attack.attackDamage;

            NetplayServer2.BuffSpawn(2);
            Engine.Run(0.1f);
            Assert.True(Crystals[2].gameObject.activeSelf);
            Assert.Contains(Object.FindObjectsOfType<ArenaNotificationPopup>(), p => p.MsgText.text == "A CRYSTAL HAS APPEARED!");

            NetplayServer2.PickUp(ash, 2, 1);
            Engine.Run(0.1f);
            Assert.False(Crystals[2].gameObject.activeSelf);
            Assert.Equal(damage + 40f, Rider(ash).mount.GetComponent<MountStats>().Attack.attackDamage);
            Assert.Contains(Object.FindObjectsOfType<WorldSpaceNotification>(), n => n.messageLabel.text == "ASH SHOUTS DOUBLE DAMAGE");

            NetplayServer2.BuffSpawn(1);
            Server.Raise(CustomEventCode.NotiBuffChange, new ExitGames.Client.Photon.Hashtable { { (byte)1, 1 } });
            Engine.Run(0.1f);
            Assert.False(Crystals[1].gameObject.activeSelf);
        }

        [Fact]
        public void FanPointSyncSortsTheBoardAndCrownsTheKingAndAShoutoutShows()
        {
            ToBattle();
            var board = new List<int>();
            FanPointsLogic.FindInScene().SortedFanPoint += (s, e) => { board = e.eventData.Select(p => p.Key).ToList(); };
            var ash = PhotonNetwork.Instance.LocalRoom.Players.Values.First(p => p.NickName == "Ash").ID;

            NetplayServer2.FanPoints(Local.ID, 30, ash, 50);
            Engine.Run(0.1f);
            Assert.Equal(ash, board[0]);
            Assert.Equal(Local.ID, board[1]);
            Assert.Equal(30, Local.fanpoint);
            Assert.Equal(ash, Manager.kingID);

            NetplayServer2.ShoutOut(2, 60, "Ash", 3);
            Engine.Run(0.1f);
            Assert.Equal("Ash +60", GameObject.Find("Canvas/Shoutout/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void RetreatTakesTheMountsOutAndTheLocalPlayerPicksAgain()
        {
            ToArenaWithTheOtherFarOff();
            var mine = Local.mount;
            var theirs = Rider(other.Actor).mount;
            PhotonNetwork.Instance.Send(new GAPacket(CustomEventCode.ReqRetreatMount));
            NetplayServer2.Retreat(other.Actor, (int)MountType.Wolf);
            Engine.Run(0.2f);

            Assert.True(mine == null);
            Assert.True(theirs == null);
            Assert.False(Object.FindObjectOfType<MountsContainer>().mountObjectList.ContainsKey(Local.ID));
            Assert.True(GameObject.Find("Canvas/MountSelection") != null);
        }

        [Fact]
        public void TheRadarPointsAnArrowInTheRidersColourAtAFarMountAndHidesItNear()
        {
            ToArenaWithTheOtherFarOff();
            var arrow = Object.FindObjectOfType<ArrowObject>();
            var remote = Rider(other.Actor).mount;
            Assert.Equal(PlayerColor.FindScene().GetColor(2), arrow.GetComponentInChildren<Image>().color);
            Assert.Equal(1f, arrow.GetComponentInChildren<CanvasGroup>().alpha);
            var toward = remote.transform.position - Local.mount.transform.position;
            Assert.True(Vector3.Angle(toward, arrow.transform.forward) < 1f);

            NetplayServer.Move(other.Actor, Local.mount.transform.position + new Vector3(3, 0, 3), Vector3.left);
            Engine.Run(0.2f);
            Assert.Equal(0f, arrow.GetComponentInChildren<CanvasGroup>().alpha);
        }

        [Fact]
        public void RejoinRebuildsTheCrystalsAndTheRidersMountsFromTheRoomsState()
        {
            ToBattle();
            var ash = PhotonNetwork.Instance.LocalRoom.Players.Values.First(p => p.NickName == "Ash").ID;
            NetplayServer.Riders[ash] = new NetplayServer.Rider { Actor = ash, MountId = (int)MountType.Wolf, Position = new Vector3(5, 0, 7), Hp = 300f };

            ReJoinManager.Instance.BuildData(new GAPacket(0, NetplayServer2.RoomState(new[] { 0, 3 })));
            Engine.Run(0.1f);

            Assert.True(Crystals[0].gameObject.activeSelf && Crystals[3].gameObject.activeSelf);
            Assert.False(Crystals[1].gameObject.activeSelf);
            var mount = Rider(ash).mount;
            Assert.Equal(new Vector3(5, 0, 7), mount.transform.position);
            Assert.Equal(300f, mount.GetComponent<MountStats>().Hp);
            Assert.Equal(1, mount.GetComponent<NetworkMountManager>().GetMountLevel());
        }
    }
}
