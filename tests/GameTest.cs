using Player;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from a fresh engine with the player's scenes and resources registered.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.Reset();
            Notification.Clean();
            Scenes.Register();
        }
    }
}
