using UnityEngine;

namespace GA
{
    public class LoadingPlayerPanel : MonoBehaviour
    {
    }
}
