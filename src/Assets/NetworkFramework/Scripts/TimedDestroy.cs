using UnityEngine;

namespace GA
{
    public class TimedDestroy : MonoBehaviour
    {
        public float delay = 1f;
        public float elapsedTime;

        void Update()
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= delay)
                Destroy(gameObject);
        }
    }
}
