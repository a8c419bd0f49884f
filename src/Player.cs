/*
 * Plays a MIDI file and drives a highlight bar, key lights, sound and scoring from it. Play starts
 * loading a bar text file into barText and schedules PlayNext. PlayNext polls until the text
 * arrives, parses each line into a TxtRect in LineList and List_StartTime, then loads the MIDI
 * file. ClickToPlay polls until midiFile is built and starts the MidiPlayer timer, which Update
 * advances every frame. PlaySoundByStartTime takes a start time, finds the note-on events at that
 * time, and lights, draws or sounds them. Stop and Ending turn the Manager's score counters into
 * an average kept in GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// One line of the bar file: where and how large to draw the highlight, the start time matched
/// against MIDI event start times, and the hand, with 0 drawn blue and 1 drawn green.
/// </summary>
public class TxtRect
{
    public string name;
    public Vector2 size;
    public Vector2 pos;
    public float startTime;
    public int handState;
    public float deltaTime;
}

public class Player : MonoBehaviour
{

    private MidiFile midiFile = null;
    private SheetMusic sheetmusic = null;
    public static Player _instance;
    public string dataItem;
    private string barText;
    private MidiPlayer midiPlayer;
    /// <summary>
    /// The start time last handled by PlaySoundByStartTime; a repeated call with the same value
    /// does nothing.
    /// </summary>
    private float lastStartTime = 0;


    public List<float> List_StartTime = new List<float>();
    public List<TxtRect> LineList = new List<TxtRect>();

    public string[] PointPosition;//点位置

    public Image ShowLoG; //显示文件的图片
    public int index_ShowLoG;
    public int shouldClickNum;

    public Transform Panel_PlayVideo;
    public TimeSpan nextTime;

    public string path_txt;
    public string path_MIDItxt;

    void Awake()
    {
        _instance = this;
        midiPlayer = new MidiPlayer();
        Debuger.Log("new player");

        if (Application.platform == RuntimePlatform.Android)
        {
            USBData.getKeyIndex();
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // The MidiPlayer's timer is fed the frame time here, so its progress follows this
        // component's Update.
        midiPlayer.timer.Update(Time.deltaTime);
    }


    /// <summary>
    /// 视频的线（八月前准备用）
    /// </summary>
    public void DrawSheetMusic(string path, string name)
    {
        StartCoroutine(LoadTxtFromLocala(path + "/" + name));
    }


    /// <summary>
    /// 释放
    /// </summary>
    public void Clear()
    {
        GameData.List_Score.Clear();
        GameData.Dic_Notes.Clear();
        index_ShowLoG = 0;

        List_StartTime.Clear();
        LineList.Clear();
        // Array.Clear needs PointPosition to be non-null. The array is then replaced with an empty
        // one, which PlayNext resizes on the next load.
        System.Array.Clear(PointPosition, 0, PointPosition.Length);
        PointPosition = new string[0];

        Debuger.Log("Clear!!!");
    }
    #region 从本地缓存取乐谱
    /// <summary>
    /// 读取txt数据
    /// </summary>
    /// <param name="_path_txt">黑线数据</param>
    /// <param name="_path_MIDItxt">播放数据</param>
    public void Play(string _path_txt, string _path_MIDItxt)
    {
        path_txt = _path_txt;
        path_MIDItxt = _path_MIDItxt;

        //播放过程中如果需要显示过程，则开启
        barText = null;
        LoadTxt02((@"file://" + path_txt));
        // Parsing starts after 0.4 s and waits on for the bar file while it is still loading.
        Invoke("PlayNext", 0.4f);
    }
    /// <summary>
    /// 直接读取乐谱（我的音乐）
    /// </summary>
    public void Play02(string _path_MIDItxt)
    {
        path_MIDItxt = _path_MIDItxt;
        // Only the MIDI file is loaded; no bar data, so no highlight bar is drawn for this
        // playback. ClickToPlay waits for it while it is still loading.
        midiFile = null;
        LoadItem();  //midi重播会出问题

        Invoke("ClickToPlay", 0.5f);
    }

    private void PlayNext()
    {
        //乐谱数据还在读取
        if (barText == null) { Invoke("PlayNext", 0.1f); return; }
        Debuger.Log("sss"+barText);

        // Lines are split on '\n' and fields on '|'. The line "x|10|20|300|40|960|480|1" gives pos
        // (10,20), size (300,40), startTime 960, deltaTime 480 and handState 1. The loop stops one
        // short of the line count, so the text after the last '\n' is not parsed; that text is
        // empty when the file ends with a newline.
        PointPosition = new string[barText.Split('\n').Length];
        for (int i = 0; i < PointPosition.Length - 1; i++)
        {
            //取数据
            PointPosition = barText.Split('\n');

            TxtRect t = new TxtRect();
            string[] s = PointPosition[i].Split('|');
            t.name = PointPosition[0];
            t.pos = new Vector2(float.Parse(s[1]), float.Parse(s[2]));
            t.size = new Vector2(float.Parse(s[3]), float.Parse(s[4]));
            t.startTime = float.Parse(s[5]);
            t.deltaTime = float.Parse(s[6]);
            t.handState = int.Parse(s[7]);
            List_StartTime.Add(t.startTime);
            LineList.Add(t);
        }

        // The MIDI file is loaded only after the bar lines are parsed, so LineList is filled
        // before playback can start.
        LoadItem();

        //小课乐谱演示
        if (GameData.isInClass == true)
        {
            //正式演奏
            if (GameData.playType != GameData.PlayType.FINISHPLAY2 && GameData.playType != GameData.PlayType.RHYTHMPLAY1)
            {
                // In class, the FINISHPLAY2 and RHYTHMPLAY1 modes skip this call, so their
                // playback waits for a separate ClickToPlay call.
                Invoke("ClickToPlay", 0.4f);
            }
        }

  
        else //正片播放
        {
            Invoke("ClickToPlay", 0.4f);
        }
    }



    /// <summary>
    /// 开始播放
    /// </summary>
    public void ClickToPlay()
    {
        //Midi还在读取
        if (midiFile == null) { Invoke("ClickToPlay", 0.1f); return; }

        midiPlayer.startPulseTime = midiPlayer.options.shifttime;
        midiPlayer.currentPulseTime = midiPlayer.options.shifttime;
        // All three pulse counters start at shifttime, which GetMidiOptions sets to 0, with
        // prevPulseTime one quarter note's worth of pulses earlier.
        midiPlayer.prevPulseTime = midiPlayer.options.shifttime - midiFile.Time.Quarter;
        midiPlayer.CreateMidiFile();
        midiPlayer.startTime = System.DateTime.Now.TimeOfDay;
        midiPlayer.timer.Start();//开始之后，绘图也要开始

        Debuger.Log("Midi播放");
        GameData.MIDIplayState = GameData.MIDIPlayState.PLAYING;


        //演练前初始化
        if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
        {
            // For the scored modes the Manager's counters are zeroed at start, so Ending averages
            // only this run's points.
            Manager._instance.Score_Pitch = 0;
            Manager._instance.Score_Timer = 0;
            Manager._instance.Score_Rhythm = 0;
            Manager._instance.index_01 = 0;
        }
    }

    #endregion


    #region 从url取数据（用于播放）
    public void LoadTxt02(string filename)
    {
        StartCoroutine(LoadTxtFromLocala02(filename));
    }
    IEnumerator LoadTxtFromLocala02(string filename)
    {
        Debuger.Log(filename);
        WWW www = new WWW(filename);
   
        yield return www;
        if (www.isDone)
        {
            barText = www.text;
            Debuger.Log(barText);
        }
    }
    #endregion

    #region 从url取数据（用于网页）
    public void LoadItem()
    {
        LoadTxt(@"file://" + path_MIDItxt);
    }

    public void LoadTxt(string filename)
    {
        StartCoroutine(LoadTxtFromLocala(filename));
    }
    IEnumerator LoadTxtFromLocala(string filename)
    {
        WWW www = new WWW(filename);
        Debuger.Log(filename);
        yield return www;
        if (www.isDone)
        {

            // OpenMidiFile builds midiFile from this path, and midiFile is the value ClickToPlay
            // polls on.
            dataItem = www.text;
            OpenMidiFile(filename);
        }
        else
        {
            Debuger.Log("Eorrer");
        }

    }
    #endregion

    /// <summary>
    /// 暂停Midi
    /// </summary>
    public void Pause()
    {
        GameData.MIDIplayState = GameData.MIDIPlayState.PAUSE;
        midiPlayer.timer.Stop();
        // The current pulse is kept as an int in pauseTime; Stop and forceStop both reset it to 0.
        midiPlayer.options.pauseTime = (int)midiPlayer.currentPulseTime;


        Debuger.Log("Midi暂停：" + midiPlayer.options.pauseTime);

    }

    /// <summary>
    /// 停止播放Midi
    /// </summary>
    public void Stop()
    {
        GameData.MIDIplayState = GameData.MIDIPlayState.STOP;
        midiPlayer.timer.Stop();
        midiPlayer.options.pauseTime = 0;

        // Only Stop goes on to Ending, and only in the scored modes; forceStop ends playback
        // without scoring.
        if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
        {
            Ending();
        }
    }

    public void forceStop()
    {
        GameData.MIDIplayState = GameData.MIDIPlayState.STOP;
        midiPlayer.timer.Stop();
        midiPlayer.options.pauseTime = 0;
    }


    //获取参数
    private MidiOptions GetMidiOptions()
    {

        MidiOptions options = new MidiOptions(midiFile);
        options.shifttime = 0;
        options.transpose = 0;
        options.key = -1;
        options.time = midiFile.Time;
        options.tempo = midiFile.Time.Tempo;

        return options;
    }

    //声音控制 以及 亮灯
    public void PlaySoundByStartTime(int startTime, int state, int isLight,int isDraw) //参数1 演示控制，参数2 亮灯控制
    {//根据startTime得到deltaTime的值，然后播放该midi编号的音符
        // Every track is searched, so notes starting at the same time on several tracks are all
        // handled in one call.
        for (int i = 0; i < midiFile.events.Length; i++)
        {
            for (int j = 0; j < midiFile.events[i].Count; j++)
            {
                // Only note-on events with nonzero velocity count, since 144 with velocity 0 means
                // a release; the lastStartTime check keeps repeated calls for the same pulse from firing
                // twice.
                if (midiFile.events[i][j].StartTime == startTime && midiFile.events[i][j].EventFlag == 144 && midiFile.events[i][j].Velocity != 0 && startTime != lastStartTime)
                {
                    // The note number minus 21 is the key index used for lights and sound: note 21
                    // gives 0 and note 60 gives 39.
                    shouldClickNum = midiFile.events[i][j].Notenumber - 21;
                    Debuger.Log(shouldClickNum);
                    int deltaTime = midiFile.events[i][j].DeltaTime;

                    //亮灯
                    if (isLight == 1 && Application.platform == RuntimePlatform.Android)
                    {
                        USBData.SetLightColor(0);
                        USBData.SetLightBright(midiFile.events[i][j].Notenumber - 21);
                        // Each lit key is switched off 0.45 s later by its own coroutine.
                        StartCoroutine(OutLight(0.45f, midiFile.events[i][j].Notenumber - 21));
                    }
                    
                    if (isDraw == 1)
                    {
                       draw(startTime);
                    }

                    //是否播放声音
                    if (state == 1)
                    {
                        SoundManager._instance.PlaySoundByNoteNum(midiFile.events[i][j].Notenumber - 21);
                    }
                }
            }
        }

        // Updated even when no event matched, so only the first call for a given time can act.
        lastStartTime = startTime; //这两句使得在这里只调用一次
    }


    IEnumerator OutLight(float time, int key)
    {
        yield return new WaitForSeconds(time);
        USBData.SetLightOut(key);
    }

    //画出黄线
    private void draw(int startTime)
    {
        if (LineList.Count != 0)
        {
            for (int i = 0; i < LineList.Count; i++)
            {
                // Lines are compared by exact start time. When several match, the last one decides
                // the bar's size, position, color and index_ShowLoG.
                if (LineList[i].startTime == startTime)
                {
                    index_ShowLoG = i;
                    if (ShowLoG.gameObject.activeSelf == false)
                    {
                        ShowLoG.gameObject.SetActive(true);
                    }
                    ShowLoG.GetComponent<RectTransform>().sizeDelta = LineList[i].size;//控制长度大小
                    ShowLoG.GetComponent<RectTransform>().localPosition = LineList[i].pos;

                    if (LineList[i].handState == 0)
                    {
                        ShowLoG.color = new Color(0, 0, 1, 0.5f);
                    }
                    else if (LineList[i].handState == 1)
                    {
                        ShowLoG.color = new Color(0, 1, 0, 0.5f);
                    }
                    else
                    {
                        Debuger.Log("HandState Error!");
                    }
                }
            }
        }
    }


    //打开Midi文件
    public void OpenMidiFile(string fileName)
    {
        if (midiFile != null)
        {
            midiFile = null;
        }

        midiFile = new MidiFile(fileName);
        ReDrawSheetMusic();
    }

    public void ReDrawSheetMusic()
    {
        if (sheetmusic != null)
        {
        }
        // Options are rebuilt from the new midiFile each time, and the new SheetMusic is handed to
        // the player along with them.
        MidiOptions options = GetMidiOptions();
        sheetmusic = new SheetMusic(midiFile, options);
        midiPlayer.SetMidiFile(midiFile, options, sheetmusic);
    }

    //获取当前节拍
    public double GetClickTiome()
    {
        return midiPlayer.currentPulseTime;
    }



    //结尾操作
    public void Ending()
    {
        //关闭背景和飘球
        if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
        {
            PlaySongManager._instance.CloseImg();
        }

        // With pitch 150, timer 100 and rhythm 50 over 3 lines, the score is 300 / 3 = 100 and
        // Score_Z becomes 300.
        float sumScore = Manager._instance.Score_Pitch + Manager._instance.Score_Timer + Manager._instance.Score_Rhythm;

        GameData.Score_Z = (LineList.Count) * 100;

        int score = (int)(sumScore / (LineList.Count));

        Debuger.Log("Score:" + score + "  " + LineList + "  " + Manager._instance.Score_Pitch + "  " + Manager._instance.Score_Timer + "  " + Manager._instance.Score_Rhythm);


        Debuger.Log("Str_Record:" + GameData.Str_Record);
        Debuger.Log("Str_Misstake:" + GameData.Str_Misstake);


        //演练，存储分数
        if (GameData.isInClass == true)
        {
            GameData.List_Score.Add(score);
            // The score is the dictionary key; a later run with the same score keeps its record.
            GameData.Dic_Notes[score] = GameData.Str_Record + "%" + GameData.Str_Misstake;

            // LineList is cleared only after the score has been computed from its count; the next
            // play refills it from the bar file.
            LineList.Clear();

            //数据初始化
            GameData.Str_Record = string.Empty; //解析7变8
            GameData.Str_Misstake = string.Empty;
            Manager.times_JL = 0;
        }
        PlaySongManager._instance.OpenEva(score);
    }

    /// <summary>
    /// 移动暂停
    /// </summary>
    public void MovePause()
    {
        // Expects the first child of Panel_PlayVideo to carry a VideoPlay component.
        Panel_PlayVideo.GetChild(0).gameObject
            .GetComponent<VideoPlay>().MoviePause();
    }
}
