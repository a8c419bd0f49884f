/*
 * Drives a video player panel. Every frame it reads the player's position and duration, formats
 * them as elapsed and total time, and either moves the time slider along with playback or, while
 * the slider is being dragged, seeks the player to the slider. The play button switches between
 * two state values, pausing or resuming and swapping its sprite. SetVolume copies the volume
 * slider into the player, and the sound button shows or hides the sound slider.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class PanelVideoPlay : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayer;
    public Text text_CRTime;
    public Text text_AllTime;

    public Slider slider_Time;  //时间进度条
    public Slider slider_Volume;//声音进度条

    /// <summary>
    /// These are static, so all instances share them, and Update rewrites both every frame.
    /// </summary>
    public static string startTime;
    public static string endTime;
    private bool isSlider_TimeFollow = true;
    /// <summary>
    /// This stays -1 until Start sets it to playing, and OnPlayClick does nothing while it matches
    /// neither state.
    /// </summary>
    private int playState = -1;

    private int playing = 1;
    private int pause = 2;

    public Button btn_Play;
    public Button btn_AddSpeed;
    public Button btn_ReduceSpeed;

    int stoped;

    public Text text_log;
    // Use this for initialization
    void Start()
    {
        playState = playing;
    }
    public Slider slider_Sound;
    // Update is called once per frame
    void Update()
    {       
        // The raw values are divided by 1000 before formatting, so 65000 gives 65.
        startTime = TimeFormat.HMS(mediaPlayer.GetSeekPosition() / 1000);
        endTime = TimeFormat.HMS(mediaPlayer.GetDuration() / 1000);
        text_CRTime.text = startTime;
        text_AllTime.text = endTime;
        // While the slider reports a drag, the slider drives playback; otherwise playback drives
        // the slider.
        if (slider_Time.GetComponent<ClickObject>().isDrag)
        {
            SeekToSliderValue();
        }
        else
        {
            // For example, position 30000 of duration 120000 gives 0.25.
            slider_Time.value = ((float)mediaPlayer.GetSeekPosition()) / ((float)mediaPlayer.GetDuration());
        }
        text_log.text = slider_Time.value + "";
    }

    public void OnPlayClick()
    {
        if (playState == playing)
        {
            btn_Play.GetComponent<Image>().sprite = Resources.Load<Sprite>("ZanTing");
            mediaPlayer.Pause();
            playState = pause;
        }
        else if (playState == pause)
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

    public void SetVolume()//改变声音大小
    {
        mediaPlayer.SetVolume(slider_Volume.value);
    }

    public void SeekToSliderValue()//移动播放进度
    {
        // This reverses the mapping in Update: 0.25 of 120000 seeks to 30000.
        mediaPlayer.SeekTo((int)((slider_Time.value) * mediaPlayer.GetDuration()));
    }

    public void Onbtn_SoundClick()
    {
        if (slider_Sound.gameObject.activeSelf)
        {
            slider_Sound.gameObject.SetActive(false);
        }
        else
        {
            slider_Sound.gameObject.SetActive(true);
        }
    }
}
