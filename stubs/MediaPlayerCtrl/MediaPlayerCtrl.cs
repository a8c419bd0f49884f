// Stand-in for the video plug-in's MediaPlayerCtrl (a renderer, not rebuilt): it keeps the file
// it was given, its state, its volume and a play position that runs on the real clock while
// playing, against the fixed duration below. Nothing is decoded or drawn.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    /// <summary>The length every video reports, in milliseconds.</summary>
    const int videoDuration = 60000;
    public string m_strFileName = "";
    public bool m_bAutoPlay = true;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    float position, volume = 1f;

    void Start() { if (m_bAutoPlay && !string.IsNullOrEmpty(m_strFileName)) Play(); }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING) return;
        position += Time.deltaTime * 1000f;
        if (position >= videoDuration)
        {
            position = videoDuration;
            state = MEDIAPLAYER_STATE.END;
        }
    }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        position = 0;
        state = MEDIAPLAYER_STATE.READY;
        Debug.Log("[video] load " + strFileName);
        if (m_bAutoPlay) Play();
    }
    public void UnLoad() { state = MEDIAPLAYER_STATE.NOT_READY; position = 0; }
    public void Play() { if (!string.IsNullOrEmpty(m_strFileName)) state = MEDIAPLAYER_STATE.PLAYING; }
    public void Pause() { if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { state = MEDIAPLAYER_STATE.STOPPED; position = 0; }
    public void SeekTo(int iSeek) { position = Mathf.Clamp(iSeek, 0, videoDuration); }
    public void SetVolume(float fVolume) { volume = fVolume; }
    public float GetVolume() { return volume; }
    public int GetSeekPosition() { return (int)position; }
    public int GetDuration() { return state == MEDIAPLAYER_STATE.NOT_READY ? 0 : videoDuration; }
    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
}
