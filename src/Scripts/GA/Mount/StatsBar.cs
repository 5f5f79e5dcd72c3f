using UnityEngine;

namespace GA
{
    public class StatsBar : MonoBehaviour
    {
    }
}
