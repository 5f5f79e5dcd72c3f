using UnityEngine;

namespace GA
{
	/// <summary>
	/// Used on Mounts and Avatars for gameplay effects other than material changes.
	/// </summary>
	public class TransformEffect : MonoBehaviour
	{
		private Transform myTransform;

		[SerializeField]
		private Vector3 axis;
		[SerializeField]
		private float speed;

		// Monodevelop
		void Start()
		{
			// Cache MonoBehaviour Reference
			myTransform = transform;
		}
	        
		void Update ()
		{
			// Rotates speed degrees per second about axis in local space, independent of frame
			// rate.
			myTransform.Rotate (axis, speed * Time.deltaTime);
		}
	}
}
