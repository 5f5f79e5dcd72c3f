using UnityEngine;

namespace GA.Network
{
    public class PhotonNetwork
    {
        private static PhotonNetwork instance;

        public static PhotonNetwork Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PhotonNetwork();
                }

                return instance;
            }
        }

        public GAPlayer LocalPlayer;

        public void Send(GAPacket packet)
        {
            Debug.Log("[PhotonNetwork] Send " + packet);
        }

        public void Disconnect()
        {
        }
    }
}
