using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

namespace GA.Network
{
    public class GALoadBalancingClient : LoadBalancingClient
    {
        protected override Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
        {
            return new GAPlayer(actorName, actorNumber, isLocal, actorProperties);
        }
    }
}
