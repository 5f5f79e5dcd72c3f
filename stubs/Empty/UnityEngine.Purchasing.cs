// Outside namespace that the game only names in a using line (plain stand-in): empty.
namespace UnityEngine.Purchasing { internal static class Anchor { } }
