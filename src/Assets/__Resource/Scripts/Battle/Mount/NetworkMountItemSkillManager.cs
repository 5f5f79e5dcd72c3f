using UnityEngine;

namespace GA
{
    public class NetworkMountItemSkillManager : MonoBehaviour
    {
    }
}
