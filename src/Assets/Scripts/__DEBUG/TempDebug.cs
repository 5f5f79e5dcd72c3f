/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using GA;
using GA.Network;

public class TempDebug : MonoBehaviour
{

}
