// Photon LoadBalancing client (working replacement): the client's connection states.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum ClientState
    {
        PeerCreated,
        ConnectingToMasterserver,
        ConnectedToMaster,
        Joining,
        Joined,
        Leaving,
        Disconnecting,
        Disconnected
    }
}
