// Outside namespaces that the game only names in a using line (plain stand-in): empty.
namespace DarkArtsStudios.ScreenshotCreator.Runtime { internal static class Anchor { } }
namespace GreatArcStudios { internal static class Anchor { } }
namespace GA.Utils { internal static class Anchor { } }
namespace BadWordFilter { internal static class Anchor { } }
namespace BestHTTP.Examples { internal static class Anchor { } }
namespace Com.QuaraNix { internal static class Anchor { } }
namespace DarkArtsStudios.Utilities { internal static class Anchor { } }
namespace ES1 { internal static class Anchor { } }
namespace Fyber { internal static class Anchor { } }
namespace TKUtils { internal static class Anchor { } }
namespace RendaLor.WEP { internal static class Anchor { } }
namespace ArabicSupport { internal static class Anchor { } }
namespace PlayFab { internal static class Anchor { } }
namespace PlayFab.ClientModels { internal static class Anchor { } }
