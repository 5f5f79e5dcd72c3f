using UnityEngine;

namespace GA
{
	public class CrystalBuffPickupTextures : MonoBehaviour
	{
		public Renderer crystalRenderer;
		public int textureCount = 3;

		int current;

		public void RotateTexture_Local()
		{
			current = (current + 1) % textureCount;
			crystalRenderer.material.mainTextureOffset = new Vector2((float)current / textureCount, 0f);
		}
	}
}
