using Player;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from a fresh engine with the player's scenes and resources registered, as a player who has a display name (so the splash leads to MainMenu, not the tutorial).</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.Reset();
            Notification.Clean();
            Scenes.Register();
            UnityEngine.PlayerPrefs.SetString(GSAccount.PREFKEY_DISPLAYNAME, "Rider");
        }
    }
}
