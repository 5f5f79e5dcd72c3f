using UnityEngine;

namespace GA
{
	/// <summary>
	/// UV Animation of textures for special effects.
	/// </summary>
	public class UVEffect : MonoBehaviour
	{
		// Related to bug workaround
		private bool errorLogged;
		const float LOOP_THRESHOLD = 10000f;
		private Vector3 currentOffset;

		[SerializeField]
		private Material targetMaterial;

		[SerializeField]
		private float xSpeed;

		[SerializeField]
		private float ySpeed;

		void Update()
		{
			// Debug checking
			if (targetMaterial == null)
			{
				// Logs only once per component instead of every frame.
				if (errorLogged == false)
				{
					Debug.LogError ("targetMaterial not assigned to UVEffect");
					errorLogged = true;
				}

				// Nothing to do...
				return;
			}

			targetMaterial.mainTextureOffset = targetMaterial.mainTextureOffset + new Vector2 (Time.deltaTime, Time.deltaTime);

			// Working around a bug...
			// As per: http://forum.unity3d.com/threads/mainmaterial-offset-error.99989/
			currentOffset.x += xSpeed * Time.deltaTime;

			// Subtracting a whole number leaves a repeating texture where it was, and it keeps the
			// offset small. For example, 10000.5 becomes 0.5.
			if (currentOffset.x > LOOP_THRESHOLD)
			{
				currentOffset.x -= LOOP_THRESHOLD;
			}

			if (currentOffset.x < -LOOP_THRESHOLD)
			{
				currentOffset.x += LOOP_THRESHOLD;
			}

			currentOffset.y += ySpeed * Time.deltaTime;

			if (currentOffset.y > LOOP_THRESHOLD)
			{
				currentOffset.y -= LOOP_THRESHOLD;
			}

			if (currentOffset.y < -LOOP_THRESHOLD)
			{
				currentOffset.y += LOOP_THRESHOLD;
			}

			targetMaterial.mainTextureOffset = currentOffset;
		}

		/// <summary>
		/// Reset texture for material from origin point when application quits.
		/// </summary>
		void OnApplicationQuit()
		{
			Reset();
		}

		/// <summary>
		/// Reset texture for material from origin point when game object is destroyed.
		/// </summary>
		void OnDestroy()
		{
			Reset();
		}

		/// <summary>
		/// The serialized material is changed directly, so its offset is zeroed on quit and on
		/// destroy.
		/// </summary>
		void Reset()
		{
			if (targetMaterial != null)
			{
				targetMaterial.mainTextureOffset = Vector2.zero;
			}
		}
	}
}
