using UnityEngine;

namespace GA
{
    public class MatchLoadingScreen : MonoBehaviour
    {
        public void Open(bool show)
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
