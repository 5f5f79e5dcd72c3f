using UnityEngine;

namespace GA
{
    public class FanPoints : MonoBehaviour
    {
    }
}
