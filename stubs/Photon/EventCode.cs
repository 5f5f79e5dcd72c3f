// Photon LoadBalancing client (working replacement): the codes of the events the room itself raises.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public static class EventCode
    {
        public const byte Leave = 254;
        public const byte Join = 255;
    }
}
