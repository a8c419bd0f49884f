using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a media player UI. Each frame it writes the current position and duration as text and
/// keeps the time slider and playback in step: while the slider is dragged, playback seeks to it,
/// and otherwise the slider follows playback. The play button toggles between the playing and
/// paused states, and the sound button shows or hides the volume slider.
/// </summary>
public class MediaPlay : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayer;

    public Text text_CRTime;
    public Text text_AllTime;

    public Slider slider_Time;
    public Slider slider_Volume;
    public static string startTime;
    public static string endTime;
    //播放
    public Button btn_Play;
    public Button btn_AddSpeed;
    public Button btn_ReduceSpeed;

    /// <summary>
    /// stoped is never assigned, so it keeps the default value 0.
    /// </summary>
    int stoped;
    bool isSlider_TimeFollow = true;
    /// <summary>
    /// playState is -1 only until Start, so play clicks before Start do nothing.
    /// </summary>
    int playState = -1;
    int playing = 1;
    int pause = 2;

    public Text text_log;
    public GameObject panel_Detail;

    // Use this for initialization
    void Start()
    {
        playState = playing;
    }

    // Update is called once per frame
    void Update()
    {
        // Position and duration are divided by 1000 before formatting and are also stored in
        // static fields.
        startTime = TimeFormat.HMS(mediaPlayer.GetSeekPosition() / 1000);
        endTime = TimeFormat.HMS(mediaPlayer.GetDuration() / 1000);

        text_CRTime.text = MediaPlay.startTime;
        text_AllTime.text = MediaPlay.endTime;

        if (slider_Time.GetComponent<ClickObject>().isDrag)
        {
            SeekToSliderValue();
        }
        else
        {
            // The slider holds a fraction of the duration. For example, a position of 30000 out of
            // 120000 gives 0.25.
            slider_Time.value = (float)mediaPlayer.GetSeekPosition() / (float)mediaPlayer.GetDuration();
        }
        text_log.text = slider_Time.value + "";
    }

    public void OnPlayClick()
    {
        if (playState == playing)
        {
            // The button sprite is swapped by loading it by name from Resources on each click.
            btn_Play.GetComponent<Image>().sprite = Resources.Load<Sprite>("ZanTing");
            mediaPlayer.Pause();
            playState = pause;
        }
        else if (playState == pause || playState == stoped)
        {
            btn_Play.GetComponent<Image>().sprite = Resources.Load<Sprite>("BoFang");
            mediaPlayer.Play();
            playState = playing;
        }
    }

    void Pause()
    {
    }

    public void Stop()
    {
    }

    public void AddSpeed()
    {

    }

    public void ReduceSpeed()
    {

    }
    public void SetVolume()
    {
        mediaPlayer.SetVolume(slider_Volume.value);
    }
    public void SeekToSliderValue()
    {
        // Reverses the fraction. For example, 0.25 × 120000 seeks to 30000.
        mediaPlayer.SeekTo((int)(slider_Time.value * mediaPlayer.GetDuration()));
    }

    public void Onbtn_SoundClick()
    {
        if (slider_Volume.gameObject.activeSelf)
        {
            slider_Volume.gameObject.SetActive(false);
        }
        else
        {
            slider_Volume.gameObject.SetActive(true);
        }
    }
}
