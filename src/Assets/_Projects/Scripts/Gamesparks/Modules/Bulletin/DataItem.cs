using UnityEngine;
using UnityEngine.UI;

namespace Prirofen.Tools.NetAssetManager
{
	/// <summary>
	/// Data item. A downloaded asset
	/// </summary>
	public class DataItem
	{
		private WWW www;

		public DataItem(WWW www)
		{
			this.www = www;
		}

		public void SetImageSprite(Image image, int width, int height, TextureFormat format, bool mipmap)
		{
			Texture2D texture = new Texture2D(width, height, format, mipmap);
			www.LoadImageIntoTexture(texture);
			image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
