namespace GA.Network { }
namespace GA.Modules.TileGame { }
