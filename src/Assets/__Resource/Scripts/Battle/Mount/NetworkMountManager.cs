using UnityEngine;

namespace GA
{
    public class NetworkMountManager : MonoBehaviour
    {
        public bool IsLocalPlayer;

        public int PeerID;

        public int currnetMountLevel = 1;

        public void OnAttack()
        {
        }

        public int GetMountLevel()
        {
            return currnetMountLevel;
        }
    }
}
