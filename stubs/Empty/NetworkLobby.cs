// Unity's network lobby sample, only named in a using line (plain stand-in): empty.
namespace Prototype.NetworkLobby { internal static class Anchor { } }
