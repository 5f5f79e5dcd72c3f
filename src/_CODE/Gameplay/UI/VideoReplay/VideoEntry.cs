/*
 * Shows one entry in the video replay list. Start fills the text fields and loads the thumbnail
 * from its URL. A click loads the video into the shared player and shows name, prestige and tags
 * from the metadata in the replay UI. The loading animation stays visible until the player's
 * OnReady calls onReadyVideo, which starts playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using DoozyUI;
using GA.Systems.Video;

public class VideoEntry : MonoBehaviour
{
	public string usernameString;
	public string tagsString;
	public string prestigeString;
	public VideoModel videoData;

	public GameObject LoadingAnimation;
	public MediaPlayerCtrl videoPlayer;
    public VideoReplayUI videoReplayUI;

	public Text UserName;
	public Text Tags;
	public Text Prestige;
	public Image PrestigeImage;
	public Image Thumbnail;
	void Start()
	{
		UserName.text = usernameString;
		Prestige.text = prestigeString;
		Tags.text = tagsString;

		StartCoroutine (LoadThumbnail(videoData.preview_thumbnail, Thumbnail));
	}



    public void onClick()
    {
        videoPlayer.Load(videoData.video_url);
        // Clearing first leaves only this entry's handler attached. onReadyVideo clears it again
        // after playing, so a later load by another entry cannot trigger this one.
        videoPlayer.OnReady = null;
        videoPlayer.OnReady += onReadyVideo;
        videoReplayUI.lowertheTab();
        videoReplayUI.playImage.SetActive(false);
        videoReplayUI.pauseImage.SetActive(true);
        string name = string.Empty;
        string prestige = string.Empty;
        string tags = string.Empty;
        
        // The metadata display name is preferred over the account username. Missing prestige or
        // tags are passed on as empty strings.
        if (videoData.metadata.ContainsKey("displayname"))
        {
            name = videoData.metadata["displayname"].ToString();
        }
        else
        {
            name = videoData.user.username;
        }

        if (videoData.metadata.ContainsKey("prestige"))
        {
            prestige = videoData.metadata["prestige"].ToString();
        }

        if (videoData.metadata.ContainsKey("tags"))
        {
            tags = videoData.metadata["tags"].ToString();
        }

        

        videoReplayUI.setHightlightUI(name, prestige, tags);

        LoadingAnimation.SetActive(true);

        Notification.Post("VIDEO_WATCH", this.videoData);
    }
    public void onReadyVideo()
    {
        LoadingAnimation.SetActive(false);
        videoPlayer.Play();
        videoPlayer.OnReady = null;
    }

	/// <summary>
	/// Downloads the image with WWW and turns it into a sprite on the given Image. On error it only
	/// logs, and the thumbnail keeps its current sprite.
	/// </summary>
	public static IEnumerator LoadThumbnail(string thumbnailUrl,Image Thumbnail)
	{

		Sprite sprite = null;
		WWW thisUrl = new WWW(thumbnailUrl);

		// Wait for server response
		yield return thisUrl;

		// The 50x50 size is a starting size; LoadImageIntoTexture resizes the texture to the
		// downloaded image.
		var texture = new Texture2D(50, 50, TextureFormat.ARGB32, false);

		if (string.IsNullOrEmpty(thisUrl.error))
		{
			thisUrl.LoadImageIntoTexture(texture);

			sprite = Sprite.Create(texture,
				new Rect(0f, 0f, texture.width, texture.height),
				Vector2.zero);

			Thumbnail.sprite = sprite;
		}
		else
		{
			Debug.LogFormat("VideoEntry.LoadThumbnail: www error[{0}] URI[{1}] URL[{2}]", thisUrl.error, thisUrl.url, thumbnailUrl);
		}
	}
}
