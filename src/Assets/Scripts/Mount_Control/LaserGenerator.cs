/*
 * Empty component in the GA namespace, with no fields or behaviour.
 */
using UnityEngine;

namespace GA
{
    public class LaserGenerator : MonoBehaviour {
    }
}
