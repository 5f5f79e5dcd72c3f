using UnityEngine;

namespace GA
{
    public class DieAction : MonoBehaviour
    {
    }
}
