// Easy Movie Texture's MediaPlayerCtrl (device-like, plain stand-in): holds the loaded file and the play state; no video plays and it never becomes ready.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public delegate void VideoReady();

    public VideoReady OnReady;

    public string m_strFileName;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;

    public void Load(string strFileName) { m_strFileName = strFileName; state = MEDIAPLAYER_STATE.NOT_READY; }
    public void Play() { state = MEDIAPLAYER_STATE.PLAYING; }
    public void Pause() { state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { state = MEDIAPLAYER_STATE.STOPPED; }
    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
}
