namespace GA.Modules.Client { }
namespace GA.Modules.Settings { }
namespace GA.Modules.User { }
namespace GA.Modules.DLC { }
namespace GA.Modules.ChestUnlock { }
