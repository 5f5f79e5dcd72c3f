// Outside namespaces that the game only names in a using line (plain stand-in): empty.
namespace DarkArtsStudios.ScreenshotCreator.Runtime { internal static class Anchor { } }
namespace DG.Tweening { internal static class Anchor { } }
