namespace Prirofen.Gamesparks.Modules.Tutorial { }
