/*
 * Wraps a MediaPlayerCtrl to load, play, pause and stop a video, mirroring the state into
 * GameData.videoPlayState and the static isPlay flag. GetPath reloads and starts playback half a
 * second later, while PrepareVideo only reloads. In SERVER play mode, play and pause form a
 * stepped sequence: each play schedules a pause after a delay picked by GameData.times_Num, and
 * each pause advances that counter and sends the new value as a fraction of 12 through
 * Client.sendMes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class VideoPlay : MonoBehaviour {
    public MediaPlayerCtrl mediaPlayerCtrl;
    public Text text_log;
    public static bool isFinish;
    public static bool isPlay;
    private float _time;
    private int _js;
    List<float> _timeList = new List<float>();
    public static bool _isPlay = true;

    void Start() {
    }

    /// <summary>
    /// Playback starts from a coroutine after 0.5 seconds rather than right after MovieLoad.
    /// </summary>
    public void GetPath(string path_Video) {
        MoveUnLoad();
        MovieLoad(path_Video);
        StartCoroutine(waitFor(0.5f));
    }

    IEnumerator waitFor(float time) {
        yield return new WaitForSeconds(time);
        MoviePlay();
    }

    public void PrepareVideo(string path_Video) {
        MoveUnLoad();
        MovieLoad(path_Video);
    }

    void Update() {
    }


    public void MoviePlay() {
        GameData.videoPlayState = GameData.VideoPlayState.PLAYING;
        mediaPlayerCtrl.Play();
        isPlay = true;
        isFinish = false;

        Debuger.Log("播放视频");
        if (GameData.playType == GameData.PlayType.SERVER)
        {
            // For example, with times_Num at 0 the video pauses after 0.1 seconds, the pause
            // raises times_Num to 1 and sends 1/12; the next MoviePlay then uses the 0.55 second
            // step.
            switch (GameData.times_Num)
            {
                case 0:
                    Invoke("MoviePause", 0.1f);
                    break;
                case 1:
                    Invoke("MoviePause", 0.55f);
                    break;
                case 2:
                    Invoke("MoviePause", 0.55f);
                    break;
                case 3:
                    Invoke("MoviePause", 1f);
                    break;
                case 4:
                    Invoke("MoviePause", 0.6f);
                    break;
                case 5:
                    Invoke("MoviePause", 0.5f);
                    break;
                case 6:
                    Invoke("MoviePause", 0.9f);
                    break;
                case 7:
                    Invoke("MoviePause", 0.45f);
                    break;
                case 8:
                    Invoke("MoviePause", 0.5f);
                    break;
                case 9:
                    Invoke("MoviePause", 0.8f);
                    break;
                case 10:
                    Invoke("MoviePause", 0.45f);
                    break;
                case 11:
                    Invoke("MoviePause", 0.45f);
                    break;
                case 12:
                    MovieStop();
                    break;
                // Once times_Num reaches 12 a play call stops the video instead of scheduling
                // another pause, which ends the sequence.
                default:
                    MovieStop();
                    break;
            }
        }
    }

    public void MoviePause() {
        GameData.videoPlayState = GameData.VideoPlayState.PAUSE;
        isPlay = false;
        mediaPlayerCtrl.Pause();
        Debuger.Log("暂停视频");
        if (GameData.playType == GameData.PlayType.SERVER)
        {
            if (Application.platform == RuntimePlatform.Android)
                USBData.SetLightBright(39);
            // times_Num 11 becomes 12 and sends 12/12, a value of 1.
            if (GameData.times_Num < 13)
            {
                GameData.times_Num++;
                float ss = GameData.times_Num / 12f;
                Client.sendMes(3, ss.ToString());
            }
        }
    }

    public void MovieStop()
    {
        GameData.videoPlayState = GameData.VideoPlayState.STOP;
        isPlay = false;
        mediaPlayerCtrl.Stop();
        Debuger.Log("停止视频");
    }

    /// <summary>
    /// The play flags are cleared here, so isPlay reads false until MoviePlay runs.
    /// </summary>
    public void MovieLoad(string namePtah) {
        mediaPlayerCtrl.Load(namePtah);
        mediaPlayerCtrl.m_bAutoPlay = false;
        isPlay = false;
        isFinish = false;
        Debuger.Log("加载视频" + namePtah);
    }

    public void MoveUnLoad() {
        mediaPlayerCtrl.UnLoad();
        Debuger.Log("卸载视频");
    }
}
