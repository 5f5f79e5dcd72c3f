// Everyplay SDK's thumbnail pool (plain stand-in): recording is unsupported, so it holds no thumbnails.
using UnityEngine;

public class EveryplayThumbnailPool : MonoBehaviour
{
    public Texture2D[] thumbnailTextures = new Texture2D[0];
}
