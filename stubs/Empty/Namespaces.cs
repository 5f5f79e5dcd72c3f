// Outside namespaces that the game only names in a using line (plain stand-in): empty.
namespace DarkArtsStudios.ScreenshotCreator.Runtime { internal static class Anchor { } }
namespace GreatArcStudios { internal static class Anchor { } }
namespace GA.Utils { internal static class Anchor { } }
namespace Prirofen.Nfc { internal static class Anchor { } }
