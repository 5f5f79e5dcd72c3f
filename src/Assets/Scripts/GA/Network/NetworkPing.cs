using UnityEngine;

namespace GA.Network
{
    public class NetworkPing : MonoBehaviour
    {
        public float Ping;
        public float PingAvg;
        public int samples = 10;

        void Update()
        {
            if (PhotonNetwork.Instance.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
                return;

            Ping = PhotonNetwork.Instance.Client.RoundTripTime;
            PingAvg = PingAvg <= 0f ? Ping : PingAvg + (Ping - PingAvg) / samples;
        }
    }
}
