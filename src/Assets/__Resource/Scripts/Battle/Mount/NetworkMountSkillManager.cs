using UnityEngine;

namespace GA
{
    public class NetworkMountSkillManager : MonoBehaviour
    {
        public void OnBearChargeImpact()
        {
        }
    }
}
