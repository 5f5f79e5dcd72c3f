using UnityEngine;

namespace GA
{
    public class GameComponentBase : MonoBehaviour
    {
    }
}
