// Outside namespace that the game only names in a using line (plain stand-in): empty.
namespace ES1 { internal static class Anchor { } }
