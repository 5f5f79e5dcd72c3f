using UnityEngine;

namespace GA
{
	/// <summary>
	/// Used on mounts and avatars for setting rim effect properties
	/// </summary>
	public class MountMaterialHandler : MonoBehaviour
	{
		const string SHADER_PROPERTY_SILHOUETTE_THICKNESS = "_Silhouette";
		const string SHADER_PROPERTY_SILHOUETTE_COLOR = "_SilhouetteColor"; // Or "_RimColor" or "_SilhouetteColor" in some shaders

		const float SILHOUETTE_THICKNESS_GAMEPLAY = 14f;

		Material targetMaterial;

		public Renderer[] targetRenderers;

		/// <summary>
		/// Setting custom rim effect for display purposes, e.g. overworld
		/// </summary>
		public void SetOutlineForDisplay()
		{
			for (int i = 0; i < targetRenderers.Length; i++)
			{
				// Thickness 0 hides the outline. The outline color is left as it was.
				targetRenderers[i].material.SetFloat(SHADER_PROPERTY_SILHOUETTE_THICKNESS, 0f);
			}
		}

		/// <summary>
		/// Setting custom rim effect for post race viewing, e.g. victory podium
		/// </summary>
		public void SetOutlineForGameplay(Color color)
		{
			for (int i = 0; i < targetRenderers.Length; i++)
			{
				// Accessing material creates a per-renderer copy, so only this object changes. The
				// shader must expose both properties, or these calls have no visible effect.
				targetRenderers[i].material.SetFloat(SHADER_PROPERTY_SILHOUETTE_THICKNESS, SILHOUETTE_THICKNESS_GAMEPLAY);
				targetRenderers[i].material.SetColor(SHADER_PROPERTY_SILHOUETTE_COLOR, color);
			}
		}
	}
}
