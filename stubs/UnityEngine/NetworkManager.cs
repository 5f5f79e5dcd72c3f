// Unity engine stand-in (plain stand-in): UNet's NetworkManager base that the game's network managers derive from; it starts nothing.
namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    static class Namespace { }
}
