// Outside namespace that the game only names in a using line (plain stand-in): empty.
namespace BestHTTP.Examples { internal static class Anchor { } }
