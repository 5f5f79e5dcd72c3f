// Outside namespace that the game only names in a using line (plain stand-in): empty.
namespace BadWordFilter { internal static class Anchor { } }
