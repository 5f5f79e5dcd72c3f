namespace Prirofen.Gamesparks.Modules.Player { }
namespace Prirofen.Gamesparks.Modules.MetaCloud { }
namespace Prirofen.Gamesparks.Modules.Api.Attributes { }
namespace Prirofen.Gamesparks.Modules.Auth { }
namespace Prirofen.Gamesparks.Modules.Market { }
namespace GA.Notifications { }
namespace GA.Social.UI { }
namespace Prirofen.Nfc { }
