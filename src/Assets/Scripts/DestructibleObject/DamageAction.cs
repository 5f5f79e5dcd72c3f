using UnityEngine;

namespace GA
{
    public class DamageAction : MonoBehaviour
    {
    }
}
