using UnityEngine;

namespace GA
{
	/// <summary>
	/// Allows dynamic coloring of mesh renderers, typically seen when racing mounts take damage or attack.
	/// </summary>
	public class FlashEffectHandler : MonoBehaviour
	{
		#region Public Variables
		public Renderer[] targetRenderers;
		public FlashEffectData flashEffectData;
		#endregion

		#region Private Variables
		private Material targetMaterial;

		private bool isActive;
		private Color flashColor;

		private float timer;
		private float duration;
		#endregion

		private Material[] materials;

		void Start()
		{
			// Initial
			isActive = false;
			// timer equal to duration makes the initial alpha 0, so nothing is tinted until
			// Activate.
			timer = 1f;
			duration = 1f;

			// Get Reference Copies of Materials from Renderers
			materials = new Material[targetRenderers.Length];

			int i;

			for (i = 0; i < materials.Length; i++)
			{
				// Renderer.material returns a per-renderer instance, so tinting never changes the
				// shared material asset.
				materials[i] = targetRenderers [i].material;
			}

			// Set Initial Color
			RefreshMaterialColor();
		}

		// Public interface methods

		/// <summary>
		/// Starts initiation of a colored flash effect. If there is an active effect and another is requested, the new effect
		/// will override and replace the current effect.
		/// </summary>
		/// <param name="effect">Name of effect to start (see FlashEffectData class in Inspector).</param>
		public void Activate(string effect)
		{
			// Get Parameters from FlashEffectData based on effect string
			FlashEffectData.Item item = flashEffectData.Get (effect);

			// An unknown effect name is ignored and any running flash continues.
			if (item != null)
			{
				// Reset the Timer and Update Parameters
				isActive = true;
				timer = 0f;

				// Set Color
				flashColor = item.color;

				// Set Duration
				duration = item.duration;

				RefreshMaterialColor();
			}
		}

		public void Reset()
		{
		}
			
		// Private Methods
		private void RefreshMaterialColor()
		{
			// Alpha falls linearly from 1 to 0 over duration. For example, duration 0.5 and timer
			// 0.25 give 0.5. duration must not be zero.
			Color setColor = flashColor;

			// Linear Interpolation
			setColor.a = Mathf.Clamp01 (1f - timer / duration);

			// materials was sized from targetRenderers in Start, so the array must not change
			// length afterwards.
			for (int i = 0; i < targetRenderers.Length; i++)
			{
				// Set the Renderer Colors
				materials[i].color = setColor;
			}
		}

		void Update()
		{
			// If the component isn't active, don't do anything
			if (isActive == false)
			{
				return;
			}

			// Advance the timer, or reset the state once the flash effect is completed
			if (timer < duration)
			{
				timer += Time.deltaTime;
			}
			else
			{
				// Clamping to duration gives one last refresh at alpha 0, so every flash ends
				// fully transparent.
				timer = duration;
				isActive = false;
			}

			// Refresh Material Data
			RefreshMaterialColor();
		}
	}
}
