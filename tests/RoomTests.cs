using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Network;
using Player;
using PhotonStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The room's script as the player hands it, in the ranked battle: its bot rider beside the local bear, the skill's stop, the rejoin after a drop.</summary>
    public class RoomTests : NetplayTest
    {
        static BuffPickupController[] Crystals { get { return Object.FindObjectOfType<BuffPickupsManager>().pickups; } }
        static GAPlayer Bot { get { return (GAPlayer)PhotonNetwork.Instance.LocalRoom.Players.Values.First(p => p.NickName == "Ash"); } }

        [Fact]
        public void TheBotRiderSpawnsBitesTakesACrystalDropsItsWebKillsTheBearScoresAndRetreats()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Bot.mount != null, 5f));
            Assert.Equal("Spider(Clone)", Bot.mount.name);
            Assert.True(Engine.RunUntil(() => Crystals[1].gameObject.activeSelf, 4f));
            Assert.Contains(Object.FindObjectsOfType<ArenaNotificationPopup>(), p => p.MsgText.text == "A CRYSTAL HAS APPEARED!");

            Assert.True(Engine.RunUntil(() => Local.mount.GetComponent<MountStats>().Hp < 100f, 4f));
            Assert.Equal(100f - 16f, Local.mount.GetComponent<MountStats>().Hp);
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<ZoneObject>().Any(z => z.gameObject.activeInHierarchy), 3f));
            Assert.True(Engine.RunUntil(() => !Crystals[1].gameObject.activeSelf, 3f));
            Assert.Contains(Object.FindObjectsOfType<WorldSpaceNotification>(), n => n.messageLabel.text == "ASH SHOUTS DOUBLE DAMAGE");
            Assert.True(Engine.RunUntil(() => Manager.kingID == Bot.ID, 2f));
            Assert.StartsWith("King 1. Ash", GameObject.Find("Canvas/FanPoints/Row0").GetComponent<UnityEngine.UI.Text>().text);

            Assert.True(Engine.RunUntil(() => NetplayServer.Kills.ContainsKey(Bot.ID), 5f));
            Engine.Run(0.1f);
            Assert.Equal("Ash +200", GameObject.Find("Canvas/Shoutout/Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(Engine.RunUntil(() => Bot.mount == null, 8f));
        }

        [Fact]
        public void TheBearsChargeGetsTheRoomsStopNoticeAndEndsOnTheArenaWallSoItCoolsDown()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Bot.mount != null, 5f));
            Local.mount.transform.position = new Vector3(20, 0, 20);
            var charge = Local.mount.GetComponent<MountStats>().GetSkill(GA.Db.SkillType.Charge);
            Engine.Tap(Object.FindObjectOfType<NetworkSkillBtnLogic>().gameObject);
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<ZoneObject>().Any(z => z.gameObject.activeInHierarchy), 1f));

            Assert.True(Engine.RunUntil(() => charge.cooling, 5f));
            Assert.Contains(Server.Events, e => e.Code == CustomEventCode.UpdateConfirmActiveSkill);
            Assert.True(Local.mount.transform.position.z > 35f);
        }

        [Fact]
        public void AfterADropInBattleTheClientJoinsTheSavedRoomAgainAndItsStateRebuildsTheCrystalsAndMounts()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Crystals[1].gameObject.activeSelf && Bot.mount != null, 8f));
            var id = Local.ID;

            Server.Drop();
            Engine.Run(0.1f);
            Assert.True(Engine.RunUntil(() => PhotonNetwork.Instance.State == ClientState.Joined, 3f));
            Engine.Run(0.2f);
            PhotonNetwork.Instance.BattleStarted = false;

            Assert.Equal(id, Local.ID);
            Assert.Equal("Spider(Clone)", Bot.mount.name);
            Assert.Equal("Bear(Clone)", Local.mount.name);
            Assert.True(Crystals[1].gameObject.activeSelf);
        }
    }
}
