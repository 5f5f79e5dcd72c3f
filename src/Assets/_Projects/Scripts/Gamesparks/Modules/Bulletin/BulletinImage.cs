using GA;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Tools.NetAssetManager;

namespace Prirofen.Social.Bulletin
{
	/// <summary>
	/// Bulletin image. Image from the gamesparks databank
	/// </summary>
	[RequireComponent(typeof(Image), typeof(IconImage))]
	public class BulletinImage: BulletinDisplayItem
	{
		public string resourceLocation;
		private Image myImage;
        public IconImage iconImage;
        
        private void Start()
		{
			myImage = GetComponent<Image>();
		}

		private void Awake()
		{
			myImage = GetComponent<Image>();
		}

		/// <summary>
		/// Sets the item.
		/// content is either a web url, an icon name, or a sprite name below resourceLocation
		/// </summary>
		/// <param name="item">Item.</param>
		public override void SetItem(DisplayItem item)
		{
			gameObject.SetActive(item.enabled);

			// Tried in order: URL, icon, resource sprite. Any content containing "http" therefore
			// never reaches the icon lookup.
			if (!SetURLImage(item) && !SetIconImage(item) && !SetRawImage(item))
			{
                Debug.LogError("BulletinImage: Unable to set image " + item.content);
            }
		}

        private bool SetIconImage(DisplayItem item)
        {
            if (item == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(item.content))
            {
                return false;
            }

            if (iconImage == null)
            {
                iconImage = GetComponent<IconImage>();
            }
            // Init runs even when the name is not in the icon container. A false return then falls
            // through to the resource sprite.
            iconImage.Init(item.content);

            IconResource.Item resource = IconResourceContainer.Get.GetItem(item.content);

            if (resource != null)
            {
                return true;
            }

            return false;
        }

        private bool SetURLImage(DisplayItem item)
        {
            // Matches "http" anywhere in the content, not only as a prefix.
            if (item.content.Contains("http"))
            {
                // The object is forced active for the request, then set back to item.enabled.
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }

                NetAssetManager.Get.GetDataItem(item.content, RetrievedImage, false);
                gameObject.SetActive(item.enabled);
                return true;
            }

            return false;
        }

        private void RetrievedImage(DataItem item)
        {
            // Runs when NetAssetManager delivers the download. myImage must already be set by
            // Awake.
            item.SetImageSprite(myImage, 100, 100, TextureFormat.ARGB32, false);
        }

        /// <summary>
        /// Sets the raw image. For built in images only. This doesn't work for downloadable assets
        /// </summary>
        /// <returns><c>true</c>, if raw image was set, <c>false</c> otherwise.</returns>
        /// <param name="item">Item.</param>
        private bool SetRawImage(DisplayItem item)
		{
			// Example: resourceLocation "UI/Bulletin" with content "banner" loads
			// "UI/Bulletin/banner" from a Resources folder.
			string resourceName = string.Format("{0}/{1}", resourceLocation, item.content);
			Sprite imageDisplay = Resources.Load<Sprite>(resourceName);

			if (myImage == null)
			{
				myImage = GetComponent<Image>();
			}

			// A missing sprite leaves the current sprite in place.
			if (imageDisplay != null)
			{
				myImage.sprite = imageDisplay;
			}

			return true;
		}
	}
}
