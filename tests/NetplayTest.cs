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
    /// <summary>The battle fixture: a logged-in player in a room with another rider, the test arena's play objects, and the mount picker's and the battle's states listening to the room.</summary>
    public abstract class NetplayTest : GameTest
    {
        protected MountSelectionState picker;
        protected Seat other;

        protected void ToArena()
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

        /// <summary>The local player on a bear, and the other rider's mount (level 3) where asked.</summary>
        protected void BothSpawned(MountType otherType, Vector3 otherAt)
        {
            picker.FinishedSelection((int)MountType.Bear);
            NetplayServer.Spawn(other.Actor, otherType, otherAt, 3);
            Engine.Run(0.2f);
        }

        /// <summary>The real battle after its countdown, with the local mount spawned from the mount menu.</summary>
        protected void ToBattle()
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

        protected static BattleSceneManager Manager { get { return Object.FindObjectOfType<BattleSceneManager>(); } }

        protected static GAPlayer Local { get { return PhotonNetwork.Instance.LocalPlayer; } }
        protected GAPlayer Remote { get { return (GAPlayer)PhotonNetwork.Instance.LocalRoom.GetPlayer(other.Actor); } }

        protected static ExitGames.Client.Photon.Hashtable Content(params object[] values)
        {
            var table = new ExitGames.Client.Photon.Hashtable();
            for (var i = 0; i < values.Length; i++) table[(byte)(i + 1)] = values[i];
            return table;
        }
    }
}
