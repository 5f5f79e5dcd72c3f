/*
 * Drives a video replay screen. Start applies the music setting, fills in the title and resets the
 * UI. It then asks EveryplayManager for the player's videos, for community videos and for a small
 * community batch, from which the first video with a valid URL plays. The grid callbacks rebuild
 * the entry objects from a prefab. Update runs an auto-hiding overlay: a touch or click restores
 * it, five idle seconds with the tab lowered start a fade, and a click blocker appears once it is
 * nearly transparent. The selection tab eases toward its up or down target. OnDestroy stops the
 * player and restores the music flag.
 */
using UnityEngine;
using System;
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GA.Systems.Video;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class VideoReplayUI : MonoBehaviour
{
	private EveryplayManager everyplayManager;

	public MediaPlayerCtrl videoPlayer;

	public GameObject vidPrefab;

	public GameObject ShareVidPrefab;

	public GameObject userVidGrid;
	public GameObject communityVidGrid;

	public GameObject fadeableUI;

	public GameObject selectionTab;

	public GameObject tabUpArrow;
	public GameObject tabDownArrow;

	public GameObject PlayerTitleText;

	/// <summary>
	/// Reassigned just before each request. Each request receives the delegate value current at
	/// call time, so the field afterwards holds only the last one.
	/// </summary>
	private System.Action<List<VideoModel>> VideoActionList;
	public List<GameObject> userEntries = new List<GameObject>();
	public List<GameObject> communityEntries = new List<GameObject>();

	public GameObject clickBlocker;

	public GameObject pauseImage;
	public GameObject playImage;

	public GameObject LoadingAnimation;

	bool tabUpState;
	bool recentTouch;

	float fadeTimer;

	public GameObject HighlightSection;
	public GameObject HighlightPlayername;
	public GameObject HighlightDivIcon;
	public GameObject HighlightTags;

	Vector3 tabVector;
	Vector3 tabVelocity;
	/// <summary>
	/// Local positions the selection tab eases toward. Lowered sits 760 units below raised.
	/// </summary>
	static Vector3 upPosV = new Vector3(0f, 0f, 0f);
	static Vector3 downPosV = new Vector3(0f, -760f, 0f);

	public GameObject ContentSizeFitter;

	void Start()
	{
        // When the pref reads exactly "on", music is muted while this screen exists. OnDestroy
        // undoes it under the same check.
        if (PlayerPrefs.GetString("setting_music").Equals("on"))
        {
            PersistentAudioSettings.MusicMuted = true;
        }

        // The text already in the label serves as a format pattern, with the player's name as
        // argument 0.
        PlayerTitleText.GetComponent<Text>().text = string.Format(PlayerTitleText.GetComponent<Text>().text, GA.PlayerCloud.GetInfo().name);
		fadeTimer = 0;
		LoadingAnimation.SetActive (false);
		clickBlocker.SetActive (false);
		pauseImage.SetActive (false);
		HighlightSection.SetActive (false);
		// The tab starts lowered, which matches the arrow states below and tabUpState's default of
		// false.
		tabVector = downPosV;
		tabUpArrow.SetActive (true);
		tabDownArrow.SetActive (false);
		if (everyplayManager == null) {
			everyplayManager = GA.Systems.Video.EveryplayManager.Get;
		}
		setEveryPlayShareButton ();

		// Three independent requests go out here: 4 of the player's videos, 30 community videos
		// and 5 community videos for autoplay. Each result comes back through its own callback.
		getVideos ();
		getOneVideoAndPlay ();
	}

	/// <summary>
	/// The share prefab is visible only while the current recording is NotShared. Update hides it
	/// later once shareState becomes Shared.
	/// </summary>
	private void setEveryPlayShareButton(){
		if (everyplayManager.shareState == ShareState.NotShared) {
			ShareVidPrefab.SetActive (true);
			Texture2D[] textures = everyplayManager.GetComponent<EveryplayThumbnailPool>().thumbnailTextures;
			int index = 0;
			if(textures.Length >= 2){
				index = 1;
			}else if(textures.Length == 1){
				index = 0;
			}
		} else {
			ShareVidPrefab.SetActive (false);
		}
	}

	public void OnDestroy()
	{
        videoPlayer.Stop();
        if (PlayerPrefs.GetString("setting_music").Equals("on"))
        {
            PersistentAudioSettings.MusicMuted = false;
        }

    }

	/// <summary>
	/// Attached as the OnReady handler by playAVideo. Clearing OnReady afterwards makes it run once
	/// per load.
	/// </summary>
	public void onReadyVideo(){
		LoadingAnimation.SetActive (false);
		videoPlayer.Play ();
		videoPlayer.OnReady = null;
	}


	public void getVideos(){
		grabUserVideos ();
		grabCommunityVideos ();
	}


	public void getOneVideoAndPlay(){
		VideoActionList = playAVideo;
		int limit = 5;
		everyplayManager.GetCommunityVideos (null, VideoActionList, limit);
	}

	private void grabUserVideos(){
		VideoActionList = fillUserGrid;
		int limit = 4;
		everyplayManager.GetMyVideos (VideoActionList, limit);
	}

	private void grabCommunityVideos(){
		VideoActionList = fillCommunityGrid;
		int limit = 30;
		everyplayManager.GetCommunityVideos (null, VideoActionList, limit);
	}

	/// <summary>
	/// Plays the first video whose URL parses as absolute. For example, if entries 0 and 1 have
	/// relative URLs and entry 2 has an absolute one, entry 2 plays. Returns without changes when
	/// no entry qualifies.
	/// </summary>
	public void playAVideo(List<VideoModel> VideoList){

		string videoURL = string.Empty;
		VideoModel video = null;
		VideoModel tempVideo = new VideoModel();
		for(int i = 0; i < VideoList.Count; i++){
			tempVideo = VideoList [i];
			Uri uriResult = null;
			bool result = Uri.TryCreate(tempVideo.video_url, UriKind.Absolute, out uriResult) 
				&& uriResult != null;
			if (result != true) {
				continue;
			}
			videoURL = VideoList [i].video_url;
			video = VideoList [i];
			break;
		}
		if (video == null) {
			return;
		}
		videoPlayer.Load (videoURL);
		// Clearing before adding keeps a single handler even when this runs more than once.
		videoPlayer.OnReady = null;
		videoPlayer.OnReady += onReadyVideo;

		playImage.SetActive (false);
		pauseImage.SetActive (true);

		string usernameString = string.Empty;
		string prestigeString = string.Empty;
		string tags = string.Empty;
		// A display name in the metadata takes precedence over the account username.
		if (tempVideo.metadata.ContainsKey("displayname")) {
			usernameString = tempVideo.metadata["displayname"].ToString();
		} else {
			usernameString = tempVideo.user.username;
		}

		if (tempVideo.metadata.ContainsKey("prestige")) {
			prestigeString = tempVideo.metadata["prestige"].ToString ();
		}

		if (tempVideo.metadata.ContainsKey("tags")) {
			tags = tempVideo.metadata ["tags"].ToString ();
		}
		setHightlightUI (usernameString, prestigeString, tags);
		// The spinner stays visible until onReadyVideo hides it.
		LoadingAnimation.SetActive (true);

		// Broadcasts that the chosen video is being watched.
		Notification.Post ("VIDEO_WATCH", new object[] { video });
	}

	private void fillUserGrid(List<VideoModel> VideoList){
		fillGrid(VideoList, userEntries, vidPrefab, userVidGrid);
	}

	private void fillCommunityGrid(List<VideoModel> VideoList){
		fillGrid(VideoList, communityEntries, vidPrefab, communityVidGrid);
	}

	public void lowertheTab(){
		tabVector = downPosV;
		tabUpArrow.SetActive (true);
		tabDownArrow.SetActive (false);
		tabUpState = false;
	}

	/// <summary>
	/// Raising also resets the idle timer. Update stops that timer while the tab is up, so the
	/// overlay does not start fading then.
	/// </summary>
	public void raisetheTab(){
		tabVector = upPosV;
		tabUpArrow.SetActive (false);
		tabDownArrow.SetActive (true);
		tabUpState = true;
		fadeTimer = 0;
	}

	public void clickTab(){
		if (tabUpState) {
			lowertheTab ();
		} else {
			raisetheTab ();
		}
	}

	public void Update(){
		// Hysteresis: the blocker turns on at alpha 0.15 or below and off at 0.5 or above. Between
		// those values it keeps its current state.
		if (fadeableUI.GetComponent<CanvasGroup> ().alpha <= 0.15) {
			if (!clickBlocker.activeSelf) {
				clickBlocker.SetActive (true);
			}
		} else if (fadeableUI.GetComponent<CanvasGroup>().alpha >= 0.5) {
			if (clickBlocker.activeSelf) {
				clickBlocker.SetActive (false);
			}
		}
		// Any touch or a left mouse press brings the overlay back to full opacity and restarts the
		// idle count. Setting recentTouch also stops a fade that is in progress.
		if ((Input.touches.Length > 0) | (Input.GetMouseButtonDown(0))) {
			recentTouch = true;
			fadeableUI.GetComponent<CanvasGroup>().alpha = 1.0f;
			fadeTimer = 0f;
		}

		if (!tabUpState) {
			fadeTimer += Time.deltaTime;
		}

		// After more than 5 idle seconds with the tab lowered and the overlay still visible, one
		// fade starts. The static faderCoroutine acts as a guard, so a second fade cannot start
		// while one is running.
		if (fadeTimer > 5.0f & !tabUpState) {
			if (fadeableUI.GetComponent<CanvasGroup> ().alpha != 0) {
				recentTouch = false;
				fadeTimer = 0f;
				if (faderCoroutine == null) {
					faderCoroutine += FadeCallback;
					faderCoroutine ();
				}
			}
		}

		if (everyplayManager != null) {
			if (everyplayManager.shareState == ShareState.Shared & ShareVidPrefab.activeSelf) {
				ShareVidPrefab.SetActive (false);
			}
		}

		// fillGrid disables the fitter after each rebuild, and this re-enables it on the next
		// frame.
		if (!ContentSizeFitter.GetComponent<ContentSizeFitter> ().isActiveAndEnabled) {
			ContentSizeFitter.GetComponent<ContentSizeFitter> ().enabled = true;
		}

		// Eases the tab toward its target with a smoothing time of 0.15 seconds. tabVelocity
		// carries the motion from one frame to the next.
		selectionTab.GetComponent<RectTransform>().localPosition = Vector3.SmoothDamp (selectionTab.GetComponent<RectTransform> ().localPosition, tabVector, ref tabVelocity, 0.15f);

	}

	/// <summary>
	/// Static, so the guard is shared by every instance. Null means no fade is running.
	/// </summary>
	public static System.Action faderCoroutine = null;

	void FadeCallback()
	{
		StartCoroutine(gradualFadeUI(fadeableUI));
	}

	/// <summary>
	/// Alpha drops by 15 per second, so a fade from 1 takes about 4 frames at 60 fps. A new touch
	/// sets recentTouch and ends the loop early. Clearing the guard at the end lets the next idle
	/// period fade again.
	/// </summary>
	IEnumerator gradualFadeUI(GameObject fadeableUI){
		while (fadeableUI.GetComponent<CanvasGroup>().alpha > 0 && !recentTouch) {
			fadeableUI.GetComponent<CanvasGroup>().alpha -= Time.deltaTime * 15;
			yield return null;
		}
		faderCoroutine = null;
	}

	public void setHightlightUI(string username, string prestige, string tags){
		HighlightSection.SetActive (true);
		HighlightPlayername.GetComponent<Text> ().text = username;
		// Puts a space before each hash and trims the result; "#a#b" becomes "#a #b".
		HighlightTags.GetComponent<Text> ().text = tags.Replace ("#", " #").Trim();
		if (HighlightDivIcon != null && !string.IsNullOrEmpty(prestige)) {
			// Prestige is parsed as an int and mapped to a rank. The icon key has the form
			// "division_" followed by that rank.
			int rank = GA.MetaCloud.GetPrestigeRank ("free_for_all", int.Parse(prestige));
			HighlightDivIcon.GetComponent<IconImage> ().Init ("division_" + rank);
		}
	}

	/// <summary>
	/// Destroys the previous entries and clears the list, then clones the template once for each
	/// video with an absolute URL. The template is active while cloning so the clones start active,
	/// and it is hidden again at the end.
	/// </summary>
	private void fillGrid(List<VideoModel> videoList, List<GameObject> prefabList, GameObject vidPrefab, GameObject vidGrid){
		vidPrefab.SetActive (true);
		for (int i = 0; i < prefabList.Count; i++) {
			Destroy(prefabList[i]);
		}
		string myDisplayName = GSAccount.GetDisplayName();
		prefabList.Clear ();
		foreach (VideoModel video in videoList) {
			Uri uriResult = null;
			bool result = Uri.TryCreate(video.video_url, UriKind.Absolute, out uriResult) 
				&& uriResult != null;
			if(result != true){
				Debug.Log("Bad video url, skipping this video");
				continue;
			}
			GameObject vidEntry = (GameObject)Instantiate (vidPrefab);
			vidEntry.transform.SetParent(vidGrid.transform);
			// Resets the scale after reparenting, because SetParent keeps the world transform by
			// default.
			vidEntry.transform.localScale = Vector3.one;
			if (video.metadata.ContainsKey("displayname")) {
				vidEntry.GetComponent<VideoEntry>().usernameString = video.metadata["displayname"].ToString();
			} else {
				vidEntry.GetComponent<VideoEntry>().usernameString = video.user.username;
			}

			if (video.metadata.ContainsKey("prestige")) {
				vidEntry.GetComponent<VideoEntry>().prestigeString = video.metadata["prestige"].ToString ();
				int rank = GA.MetaCloud.GetPrestigeRank ("free_for_all", int.Parse(vidEntry.GetComponent<VideoEntry>().prestigeString));
				vidEntry.GetComponent<VideoEntry>().PrestigeImage.gameObject.GetComponent<IconImage>().Init("division_" + rank);
			}
			vidEntry.GetComponent<VideoEntry>().videoData = video;
			vidEntry.GetComponent<VideoEntry>().videoPlayer = videoPlayer;
			prefabList.Add(vidEntry);
		}
		vidPrefab.SetActive (false);

		ContentSizeFitter.GetComponent<ContentSizeFitter> ().enabled = false;
	}

	public void pauseAndPlayControl(){
		// Only toggles between PLAYING and PAUSED. Any other player state leaves playback and
		// icons unchanged.
		if (videoPlayer.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			videoPlayer.Pause ();
			playImage.SetActive (true);
			pauseImage.SetActive (false);
		} else if (videoPlayer.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
			videoPlayer.Play ();
			playImage.SetActive (false);
			pauseImage.SetActive (true);
		}
	}

	public void closePopUp(){

	}
}
