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
        static BuffPickupController[] Crystals { get { return Object.FindObjectOfType<BuffPickupsManager>().pickups; } }

        /// <summary>The test arena with another rider; both mounts spawned, the other far off.</summary>
        void ToArenaWithTheOtherFarOff()
        {
            ToArena();
            Remote.BattleId = 2;
            BothSpawned(MountType.Wolf, new Vector3(20, 0, 20));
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
    }
}
