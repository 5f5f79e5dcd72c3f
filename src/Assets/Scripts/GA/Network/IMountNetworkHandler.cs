namespace GA.Network
{
    public interface IMountNetworkHandler
    {
        int PeerID { get; }
    }
}
