/*
 * Manages panels for the rhythm homework. GetHw_Rhythm opens the video panel, shows the on-screen
 * keyboard only when no piano is linked, and asks FindFileManager to rebuild its homework lists.
 * It then copies fixed entries into static path fields that other code reads, and initializes
 * MusicVideoManager. ClickToBack opens the exit prompt while a video is playing and otherwise
 * returns to the home page directly. ClickToSure confirms the exit: it stops and clears the
 * current play, unloads the video, and returns home.
 */
using System.Collections.Generic;
using UnityEngine;

public class RhythmManager : MonoBehaviour
{
    /// <summary>
    /// 主页面
    /// </summary>
    public GameObject Panel_MucHomePage;
    /// <summary>
    /// 我的弹琴Panel
    /// </summary>
    public Transform Panel_PlaySong;
    /// <summary>
    /// 视频播放页
    /// </summary>
    public Transform Panel_PlayVideo;
    /// <summary>
    /// 退出返回页
    /// </summary>
    public Transform Panel_Exit;
    /// <summary>
    /// 演奏评价
    /// </summary>
    public Transform Panel_Evaluate;
    /// <summary>
    /// 钢琴
    /// </summary>
    public Transform Panel_Keyboard;

    //路径
    /// <summary>
    /// 完整弹奏相关路径
    /// </summary>
    public static string path_DemoLesson;
    public static string path_FinishPlayVideo;
    public static string path_FinishPlayOgg;
    public static string path_stave;
    public static string path_txt;

    public static string path_MIDItxt;

    private List<int> _List_QuestionID=new List<int>();
    
    public void GetHw_Rhythm()
    {
        Panel_Evaluate.gameObject.SetActive(false);
        Panel_PlaySong.gameObject.SetActive(false);
        Panel_PlayVideo.gameObject.SetActive(true);
        // The on-screen keyboard stands in for the piano when GameData.isPianoLink is false.
        if (!GameData.isPianoLink)
        {
            Panel_Keyboard.gameObject.SetActive(true);
        }
        else
        {
            Panel_Keyboard.gameObject.SetActive(false);
        }
        // The lists are cleared before searching, so the indexed reads below see only this
        // search's results. They need at least one demo entry and four entries in
        // Arr_HomeworkRhythm_WanZou.
        FindFileManager._instance.ClearAllListByHomework();
        FindFileManager._instance.FindHomework();
        //音乐
        path_DemoLesson = FindFileManager._instance.List_HomeworkRhythm_ShiFan[0];
        //视频
        path_FinishPlayVideo = FindFileManager._instance.Arr_HomeworkRhythm_WanZou[0];
        //文本
        path_txt = FindFileManager._instance.Arr_HomeworkRhythm_WanZou[1];
        //Json
        path_MIDItxt = FindFileManager._instance.Arr_HomeworkRhythm_WanZou[2];
        //五线谱

        path_stave = FindFileManager._instance.Arr_HomeworkRhythm_WanZou[3];
        // The same video path, written as a file URL.
        path_FinishPlayOgg = "file://" + path_FinishPlayVideo;
        Debuger.Log(path_DemoLesson + "\n" + path_txt + "\n" + path_MIDItxt);
        Panel_PlayVideo.GetComponent<MusicVideoManager>().Initializtion();
    }
    /// <summary>
    /// 返回到第一层
    /// </summary>
    public void ClickToBack()
    {
        // Leaving during playback goes through the Panel_Exit confirmation, and ClickToSure
        // completes it.
        if (GameData.videoPlayState == GameData.VideoPlayState.PLAYING)
        {
            Panel_Exit.gameObject.SetActive(true);
        }
        else
        {
            Panel_PlaySong.gameObject.SetActive(false);
            Panel_PlayVideo.gameObject.SetActive(true);
            Panel_MucHomePage.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    public void ClickToClose()
    {
        Panel_Exit.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确定返回
    /// </summary>
    public void ClickToSure()
    {
        // Play state is reset only for these two play types. Player is stopped before its data is
        // cleared, then the recorded and mistake strings, times_JL and the miss markers are reset.
        if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
        {
            // forceStop runs before Clear so no playback continues after its data is cleared.
            Player._instance.forceStop();
            GameData.Str_Record = string.Empty;
            GameData.Str_Misstake = string.Empty;
            Manager.times_JL = 0;
            Player._instance.Clear();
            PlaySongManager._instance.DesSign();
        }
        if(GameData.videoPlayState==GameData.VideoPlayState.PLAYING){
            //停止视频
            Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
        }
        // The video is stopped only if playing, but it is always unloaded.
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoveUnLoad();
        Panel_Exit.gameObject.SetActive(false);
        Panel_PlaySong.gameObject.SetActive(false);
        Panel_PlayVideo.gameObject.SetActive(true);
        Panel_MucHomePage.SetActive(true);
        gameObject.SetActive(false);
    }
}
