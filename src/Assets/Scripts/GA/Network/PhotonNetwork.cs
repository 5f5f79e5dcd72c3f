using UnityEngine;

namespace GA.Network
{
    public class PhotonNetwork
    {
        public static PhotonNetwork Instance;

        public GAPlayer LocalPlayer;

        public void Send(GAPacket packet)
        {
            Debug.Log("[PhotonNetwork] Send " + packet);
        }
    }
}
