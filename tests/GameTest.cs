using System.Reflection;
using Player;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from a fresh engine with the player's scenes and resources registered,
    /// and with no room-event handlers of an earlier test's battle left, as a new run of the game has none.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.Reset();
            Notification.Clean();
            typeof(GA.Network.PacketHandler).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Scenes.Register();
        }
    }
}
