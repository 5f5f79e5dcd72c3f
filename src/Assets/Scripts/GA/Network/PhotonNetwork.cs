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

        public void Disconnect()
        {
        }
    }
}
