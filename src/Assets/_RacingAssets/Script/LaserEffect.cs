/*
 * Declares a component type with no fields or behaviour of its own.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace GA
{
	public class LaserEffect : MonoBehaviour {
	}
}
