// The game's own namespaces that the menu scripts only name in a using line (plain stand-in): empty.
namespace RendaLor.WEP { internal static class Anchor { } }
namespace GA.Social.UI { internal static class Anchor { } }
