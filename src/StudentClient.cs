/*
 * Runs the student side of a classroom link over UDP. It binds port 8001, announces itself to the
 * teacher address in GameData.teacherIP, and starts a background thread that blocks on receive,
 * decodes each datagram as UTF-16 text and queues it in MessageArray. Update, on the main thread,
 * takes one queued message per frame: a message without '|' becomes StudentId and triggers the
 * phone and lesson replies, while "id|content" is passed to getMes. getMes switches on the id to
 * drive panels, video, MIDI and lyric players, percussion input and score upload through shared
 * GameData state, and each id is then ignored until OpenGetMes re-arms its gate one second later.
 * Replies leave through sendMes as "StudentId|id|content" to the same teacher port, and the base64
 * helpers at the end convert between strings and the UTF-16 bytes carried on the wire.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
public class StudentClient : MonoBehaviour
{

    #region 学生端
    //教师端的Panel
    public Transform Panel_InClass, Panel_Teacher, Panel_PlayVideo, Panel_PlaySong, Panel_Screen;
    /// <summary>
    /// SocketReceive declares a local of the same name, so each datagram lands in the array
    /// returned by Receive, not in this field.
    /// </summary>
    private byte[] recvData = new byte[1024]; //接收数据
    private byte[] sendData = new byte[1024]; //发送数据
    /// <summary>
    /// Queue of decoded messages shared by the receive thread, which appends, and Update, which
    /// removes one per frame. Each entry is either a bare student id or "id|content".
    /// </summary>
    public List<string> MessageArray = new List<string>();
    /// <summary>
    /// Filled from the first queued message that has no '|'. Until then it is empty, so anything
    /// sendMes builds begins with '|'.
    /// </summary>
    public string StudentId = string.Empty;//保存学生的id
    /// <summary>
    /// Set in Start so the static sendMes can read StudentId. A sendMes call made before Start has
    /// run finds it null.
    /// </summary>
    public static StudentClient _Init;
    /// <summary>
    /// Static socket bound by InitSocket and used both for receiving on the background thread and
    /// for every send. It must exist before SocketSend or sendMes is called.
    /// </summary>
    public static UdpClient client;
    /// <summary>
    /// Each Receive call overwrites this with the address of the last datagram's sender. Replies do
    /// not use it; they always go to GameData.teacherIP.
    /// </summary>
    private IPEndPoint sender;
    /// <summary>
    /// Outcome of the last SendScoreALL upload, reported to the teacher by message 12. Message 10
    /// sets it back to false.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// Gates for message ids 1 through 12, with isGetMes13 serving id 70. getMes clears a gate when
    /// it handles that id, and OpenGetMes sets all of them back one second later, so a repeat of
    /// the same id inside that window is dropped.
    /// </summary>
    private bool isGetMes01 = true;
    private bool isGetMes02 = true;
    private bool isGetMes03 = true;
    private bool isGetMes04 = true;
    private bool isGetMes05 = true;
    private bool isGetMes06 = true;
    private bool isGetMes07 = true;
    private bool isGetMes08 = true;
    private bool isGetMes09 = true;
    private bool isGetMes10 = true;
    private bool isGetMes11 = true;
    private bool isGetMes12 = true;
    private bool isGetMes13 = true;
    /// <summary>
    /// Background thread running SocketReceive. SocketQuit interrupts it and then aborts it.
    /// </summary>
    private Thread connectThread;
    /// <summary>
    /// In this class only SocketQuit touches it, replacing it with an empty dictionary.
    /// </summary>
    private static Dictionary<int, string> teacherMessages;
    /// <summary>
    /// 学生端初始化通讯UDP
    /// </summary>
    public void InitSocket()
    {
        
        // Binds port 8001 on every local interface, and teacher messages are sent to that same
        // port number. Binding throws a SocketException if another socket already holds the port,
        // for example when InitSocket is called a second time without SocketQuit in between.
        client = new UdpClient(new IPEndPoint(IPAddress.Any, 8001));
        // The online notice has no student id and no message number, because StudentId stays empty
        // until the teacher's id message has been queued and handled.
        SocketSend(GetLocalIp() + "上线了");
        connectThread = new Thread(new ThreadStart(SocketReceive));
        // A background thread does not keep the process alive at exit, and the endless loop in
        // SocketReceive never returns on its own.
        connectThread.IsBackground = true;
        connectThread.Start();
    }

    /// <summary>
    /// Sends raw text with no id framing to the teacher on port 8001. Converting to base64 and
    /// straight back loses nothing, so the datagram holds the UTF-16 little-endian bytes of
    /// sendStr: "ab" goes out as 4 bytes.
    /// </summary>
    private void SocketSend(string sendStr)
    {
        sendStr = StringToBase64String(sendStr);
        byte[] data = Base64ToBytes(sendStr);
        client.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(GameData.teacherIP), 8001));

    }


    /// <summary>
    /// Publishes this instance for the static sendMes.
    /// </summary>
    void Start()
    {
        _Init = this;

    }

    /// <summary>
    /// Handles at most one message per frame, on the main thread where Unity objects may be
    /// touched. getMes runs while the lock is held, so the receive thread waits on its next add
    /// until the handler returns.
    /// </summary>
    void Update()
    {
        // The receive thread adds under the same lock.
        lock (MessageArray)
        {
            if (MessageArray.Count > 0)
            {
                // A message with no '|' is taken as this student's id. The student answers with
                // its phone number as message 1 and the literal text "lessonID" as message 10.
                if (MessageArray[0].IndexOf("|") < 0)
                {

                    StudentId = MessageArray[0];
                    sendMes(1, GameData.StudentMessage.Phone);
                    sendMes(10, "lessonID");
                    MessageArray.Remove(MessageArray[0]);
                }
                else
                {

                    // A message whose id is not a number is removed unread.
                    int i;
                    // Only the piece between the first and second '|' is kept as content, so
                    // "1|21,0|x" yields id 1 with content "21,0".
                    string mes = MessageArray[0].Split('|')[1];
                    if (int.TryParse(MessageArray[0].Split('|')[0], out i)) getMes(i, mes);
                    // Removal comes after the handler, so the next frame sees the next message in
                    // arrival order.
                    MessageArray.Remove(MessageArray[0]);
                }
            }
        }
    }
    
    //向老师发消息的消息结构
    public static void sendMes(int i, string meg)
    {
        // Builds "StudentId|id|content": StudentId "7", i = 4 and meg "85" give "7|4|85". The text
        // goes out as UTF-16 bytes, the same encoding SocketSend uses.
        string m = _Init.StudentId + "|" + i + "|" + meg;
        m = StringToBase64String(m);
        byte[] send = Base64ToBytes(m);
        // The teacher address is parsed from GameData.teacherIP on each call, so a change to that
        // value takes effect on the next send.
        client.Send(send, send.Length, new IPEndPoint(IPAddress.Parse(GameData.teacherIP), 8001));
    }

    /// <summary>
    /// Loops forever on the background thread. Receive blocks until a datagram arrives, and the
    /// loop ends only through an exception, such as the socket being closed or the thread being
    /// aborted.
    /// </summary>
    private void SocketReceive()
    {
        while (true)
        {

            byte[] recvData = client.Receive(ref sender); //接收数据
            #region 解析消息
            //解析消息
            string message = toBase64(recvData);

            message = Base64StringToString(message);
            // The teacher's shutdown notice is logged and never queued, so Update never sees it,
            // and the loop keeps listening.
            if ("!!!Servershutdown!!!".Equals(message))
            {

                Debuger.Log("服务器断开");
                continue;
            }
            // Messages are queued in arrival order and Update always takes index 0, so they are
            // handled first in, first out.
            lock (MessageArray) MessageArray.Add(message);
            #endregion
        }
    }

    /// <summary>
    /// Tears down the networking. It is called from both OnApplicationQuit and OnDestroy, so it can
    /// run twice at exit.
    /// </summary>
    public void SocketQuit()
    {
        teacherMessages = new Dictionary<int, string>();
        if (connectThread != null)
        {
            connectThread.Interrupt();
            connectThread.Abort();

        }
        if (client != null)
        {
            // Closing the socket also ends any Receive still blocked on it.
            client.Close();
        }
    }


    /// <summary>
    /// Runs on the main thread from Update with the message id and its content. Every case first
    /// checks that mes is not null and that its gate is open, then clears the gate. The cases read
    /// and write shared GameData flags (isScreen, playType, isOpenEva, video and MIDI play states)
    /// that later messages depend on.
    /// </summary>
    private void getMes(int i, string mes)
    {
        Debuger.Log("消息ID：" + i + "      消息内容：" + mes);

        switch (i)
        {
            //选择课例
            case 01:
                // Content is "course,index". Closing an open score view and setting isInClass
                // happen before the course is parsed.
                if (mes != null && isGetMes01)
                {
                    
                    isGetMes01 = false;
                    GameData.isInClass = true;
                    if (GameData.isOpenEva)
                    {
                        InClassManager._instance.CloseEva();
                        Debuger.Log("关闭评分界面");
                    }
                    // On Android, percussion input that is on is switched off whenever a course is
                    // selected. Code 61 turns it back on.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        if (GameData.isPercussion)
                        {
                            USBData.PercussionOFF();
                        }
                    }
                    // Outside screen mode, all four play panels are shown and the screen panel is
                    // hidden before any course is loaded, whatever the course code.
                    if (!GameData.isScreen)
                    {
                       
                        Panel_InClass.gameObject.SetActive(true);
                        Panel_Teacher.gameObject.SetActive(true);
                        Panel_PlayVideo.gameObject.SetActive(true);
                        Panel_PlaySong.gameObject.SetActive(true);
                        Panel_Screen.gameObject.SetActive(false);
                        // "1,3" gives course "1" and index 3. Content without a comma makes
                        // Split(',')[1] throw, and a non-numeric index makes int.Parse throw.
                        string course = mes.Split(',')[0];
                        int index = int.Parse(mes.Split(',')[1]);
                        switch (course)
                        {
                            case "1":
                                GameData.playType = GameData.PlayType.NORMAL;
                                // The single-number codes (1 to 6) pick the video at index from
                                // their list and play it only if the index is in range. With 3
                                // entries, index 3 is skipped and nothing starts.
                                if (FindFileManager._instance.List_HappySing.Count > 0 && index < FindFileManager._instance.List_HappySing.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_HappySing[index];
                                    Debuger.Log("地址:" + path);
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "2":
                                GameData.playType = GameData.PlayType.NORMAL;
                                if (FindFileManager._instance.List_HappyPlay1ShiFanZou.Count > 0 && index < FindFileManager._instance.List_HappyPlay1ShiFanZou.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_HappyPlay1ShiFanZou[index];
                                    Debuger.Log("地址:" + path);
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            // Follow-play codes 21, 41 and 45 load an in-class flash view instead
                            // of a video. Code 21 destroys the old view first; 41 and 45 call
                            // LoadFlash02 and LoadFlash03 directly.
                            case "21":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;

                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                Panel_InClass.GetComponent<InClassManager>().LoadFlash01();
                               
                                break;
                            case "22":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                // Follow-play-2 codes (22, 42, 46) always take the first entry of
                                // their list and ignore index.
                                if (FindFileManager._instance.List_HappyPlay1GenZou2.Count > 0)
                                {
                                    string path = "file://" + FindFileManager._instance.List_HappyPlay1GenZou2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "23":
                                GameData.playType = GameData.PlayType.FINISHPLAY1;

                                // Finish-play-1 arrays hold a video path at [0] and a MIDI path at
                                // [1]. The video starts through GetPath and the MIDI through
                                // Play02. With fewer than two entries nothing loads, but playType
                                // has already changed.
                                if (FindFileManager._instance.Arr_HappyPlay1WanZou1.Length>1)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay1WanZou1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay1WanZou1[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                              
                                break;
                            case "24":
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                          
                                // Finish-play-2 arrays need four entries: [0] is a video handed to
                                // PrepareVideo rather than GetPath, [1] and [2] go to Player.Play
                                // in that order, and [3] is loaded by LoadByIO. The rhythm case 61
                                // and every finish-play-2 case pass [1] and [2] to Play in index
                                // order, whatever the local variable names.
                                if (FindFileManager._instance.Arr_HappyPlay1WanZou2.Length>3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay1WanZou2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay1WanZou2[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay1WanZou2[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay1WanZou2[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);

                                    // courseID comes from the name of the folder holding the
                                    // video. The first cut ends at LastIndexOf("/") - 1, dropping
                                    // the last slash and the character before it; the second keeps
                                    // the text after the remaining last slash; then the part
                                    // before the first comma is parsed. ".../5,Song/v.mp4" gives
                                    // "5,Son", then 5. A folder name without a leading number
                                    // makes int.Parse throw.
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                               
                                break;
                            case "3":
                                GameData.playType = GameData.PlayType.NORMAL;
                                if (FindFileManager._instance.List_ListenEar.Count > 0 && index < FindFileManager._instance.List_ListenEar.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_ListenEar[index];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "4":
                                GameData.playType = GameData.PlayType.NORMAL;
                                if (FindFileManager._instance.List_HappyPlay2ShiFanZou.Count > 0 && index < FindFileManager._instance.List_HappyPlay2ShiFanZou.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_HappyPlay2ShiFanZou[index];
                                    Debuger.Log("地址:" + path);
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "41":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;

                                Panel_InClass.GetComponent<InClassManager>().LoadFlash02();
                                break;
                            case "42":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                if (FindFileManager._instance.List_HappyPlay2GenZou2_Q1.Count > 0)
                                {
                                    string path1 = "file://" + FindFileManager._instance.List_HappyPlay2GenZou2_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path1);
                                }
                                break;
                            case "43":
                                GameData.playType = GameData.PlayType.FINISHPLAY1;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1.Length > 1)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "44":
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                                break;
                            case "45":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;
                                Panel_InClass.GetComponent<InClassManager>().LoadFlash03();
                                break;
                            case "46":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                if (FindFileManager._instance.List_HappyPlay2GenZou2_Q2.Count > 0)
                                {
                                    string path1 = "file://" + FindFileManager._instance.List_HappyPlay2GenZou2_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path1);
                                }
                                break;
                            // Here playType is set only when the array has enough entries, so a
                            // short array leaves the previous playType in place.
                            case "47":
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2.Length > 1)
                                {
                                    GameData.playType = GameData.PlayType.FINISHPLAY1;
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "48":
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                                break;
                            case "5":
                                GameData.playType = GameData.PlayType.NORMAL;
                                if (FindFileManager._instance.List_MusicAppreciate.Count > 0 && index < FindFileManager._instance.List_MusicAppreciate.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_MusicAppreciate[index];
                                    Debuger.Log("地址:" + path);
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "6":
                                GameData.playType = GameData.PlayType.NORMAL;
                                if (FindFileManager._instance.List_RhythmShiFanZou.Count > 0 && index < FindFileManager._instance.List_RhythmShiFanZou.Count)
                                {
                                    string path = "file://" + FindFileManager._instance.List_RhythmShiFanZou[index];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            // Rhythm mode turns percussion input on (on Android, and only when
                            // GameData.isPercussion is false). It then loads the rhythm array,
                            // which uses the same four-slot layout as finish-play-2.
                            case "61":
                                GameData.playType = GameData.PlayType.RHYTHMPLAY1;
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                    if (!GameData.isPercussion)
                                    {
                                        USBData.PercussionON();
                                    }
                                }
                                if (FindFileManager._instance.Arr_RhythmWanZou.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_RhythmWanZou[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string lrcPath = FindFileManager._instance.Arr_RhythmWanZou[1];
                                    string mp3Path = FindFileManager._instance.Arr_RhythmWanZou[2];
                                    Panel_Teacher.GetComponent<Player>().Play(lrcPath, mp3Path);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_RhythmWanZou[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);

                                }
                                break;
                        }
                    }
                    else
                    {
                        // In screen mode, index is still parsed, so a missing or non-numeric
                        // second field still throws, but no case in this branch reads it. Codes
                        // 21, 41, 44, 45, 48 and 61 bring the play panels back. Codes 22, 23, 24,
                        // 42, 43, 46 and 47 load media without touching panel visibility.
                        string course = mes.Split(',')[0];
                        int index = int.Parse(mes.Split(',')[1]);
                        switch (course)
                        {
                            case "21":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;
                                Panel_InClass.GetComponent<InClassManager>().LoadFlash01();

                                break;
                            case "22":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                if (FindFileManager._instance.List_HappyPlay1GenZou2.Count > 0)
                                {
                                    string path = "file://" + FindFileManager._instance.List_HappyPlay1GenZou2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                }
                                break;
                            case "23":
                                GameData.playType = GameData.PlayType.FINISHPLAY1;
                                if (FindFileManager._instance.Arr_HappyPlay1WanZou1.Length > 1)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay1WanZou1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay1WanZou1[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "24":
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                                if (FindFileManager._instance.Arr_HappyPlay1WanZou2.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay1WanZou2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay1WanZou2[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay1WanZou2[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay1WanZou2[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                                break;
                            case "41":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;
                                Panel_InClass.GetComponent<InClassManager>().LoadFlash02();
                                break;
                            case "42":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                if (FindFileManager._instance.List_HappyPlay2GenZou2_Q1.Count > 0)
                                {
                                    string path1 = "file://" + FindFileManager._instance.List_HappyPlay2GenZou2_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path1);
                                }
                                break;
                            case "43":
                                GameData.playType = GameData.PlayType.FINISHPLAY1;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1.Length > 1)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay2WanZou1_Q1[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "44":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q1[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                                break;
                            case "45":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.FOLLOWPLAY1;

                                // In screen mode, code 45 plays a video and MIDI pair from
                                // Arr_HappyPlay2GenZou1_Q2 instead of loading the flash view it
                                // loads outside screen mode.
                                if (FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2.Length > 1)
                                {
                                    string path = "file://" + FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "46":
                                GameData.playType = GameData.PlayType.FOLLOWPLAY2;
                                Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                                if (FindFileManager._instance.List_HappyPlay2GenZou2_Q2.Count > 0)
                                {
                                    string path1 = "file://" + FindFileManager._instance.List_HappyPlay2GenZou2_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path1);
                                }
                                break;
                            case "47":
                                GameData.playType = GameData.PlayType.FINISHPLAY1;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2.Length > 1)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(Video1WanZou);
                                    string oldMIDIpath = FindFileManager._instance.Arr_HappyPlay2WanZou1_Q2[1];
                                    Panel_Teacher.GetComponent<Player>().Play02(oldMIDIpath);
                                }
                                break;
                            case "48":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.FINISHPLAY2;
                                if (FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2.Length > 3)
                                {

                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string mp3Path = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[1];
                                    string lrcPath = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[2];
                                    Panel_Teacher.GetComponent<Player>().Play(mp3Path, lrcPath);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_HappyPlay2WanZou2_Q2[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);
                                }
                                break;

                            case "61":
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(true);
                                Panel_PlayVideo.gameObject.SetActive(true);
                                Panel_PlaySong.gameObject.SetActive(true);
                                Panel_Screen.gameObject.SetActive(false);
                                GameData.playType = GameData.PlayType.RHYTHMPLAY1;
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                    if (!GameData.isPercussion)
                                    {
                                        USBData.PercussionON();
                                    }
                                }
                                GameData.isScreen = true;
                                if (FindFileManager._instance.Arr_RhythmWanZou.Length > 3)
                                {
                                    string Video1WanZou = "file://" + FindFileManager._instance.Arr_RhythmWanZou[0];
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().PrepareVideo(Video1WanZou);
                                    string lrcPath = FindFileManager._instance.Arr_RhythmWanZou[1];
                                    string mp3Path = FindFileManager._instance.Arr_RhythmWanZou[2];
                                    Panel_Teacher.GetComponent<Player>().Play(lrcPath, mp3Path);
                                    string by_playMIDI1 = FindFileManager._instance.Arr_RhythmWanZou[3];
                                    Panel_InClass.GetComponent<InClassManager>().LoadByIO(by_playMIDI1);
                                    string Str_ID = Video1WanZou.Substring(0, Video1WanZou.LastIndexOf("/") - 1);
                                    string Str_IDEnd = Str_ID.Substring(Str_ID.LastIndexOf("/") + 1);
                                    GameData.courseID = int.Parse(Str_IDEnd.Split(',')[0]);

                                }
                                break;
                            // Any other code, including the single-digit video codes, shows only
                            // the in-class and screen panels, keeps isScreen true and resets
                            // playType to NORMAL.
                            default:
                                GameData.isScreen = true;
                                Panel_InClass.gameObject.SetActive(true);
                                Panel_Teacher.gameObject.SetActive(false);
                                Panel_PlayVideo.gameObject.SetActive(false);
                                Panel_PlaySong.gameObject.SetActive(false);
                                Panel_Screen.gameObject.SetActive(true);
                                GameData.playType = GameData.PlayType.NORMAL;
                                break;
                        }
                    }
                }
                break;
            //选择课程
            case 02:
                // Stores the lesson id that messages 4, 5 and 70 use later. If FindCourse finds
                // the lesson, the per-lesson lists are cleared and rebuilt by FindFile. Otherwise
                // a tip is shown, but only while the in-class panel is active.
                if (mes != null && isGetMes02)
                {

                    isGetMes02 = false;
                    Debuger.Log("消息号为2：" + mes);
                    GameData.LessonID = mes;
                    GameData.isInClass = true;
                    if (FindFileManager._instance.FindCourse(GameData.LessonID))
                    {
                        FindFileManager._instance.ClearAllListByLesson();
                        FindFileManager._instance.FindFile();
                    }
                    else
                    {
                        if (Panel_InClass.gameObject.activeSelf)
                        {
                            Panel_InClass.GetComponent<InClassManager>().OpenTips();
                        }

                    }
                    break;


                }
                break;
            //开启互动
            case 03:
                // Only logs the content, though the gate still blocks a repeat of message 3 for
                // one second.
                if (mes != null && isGetMes03)
                {

                    isGetMes03 = false;
                    Debuger.Log("消息3:" + mes);
                    

                }
                break;
            //教师端上课
            case 04:
                // Teacher-led screen mode: isScreen becomes true, the screen panel shows and the
                // teacher panel hides. The course files for the stored LessonID are then reloaded
                // as in message 2.
                if (mes != null && isGetMes04)
                {
                    isGetMes04 = false;
                    if (GameData.isOpenEva)
                    {
                        InClassManager._instance.CloseEva();
                    }
                   
                    Panel_InClass.gameObject.SetActive(true);
                    Panel_Screen.gameObject.SetActive(true);
                    Panel_Teacher.gameObject.SetActive(false);
                    GameData.isScreen = true;
                    if (FindFileManager._instance.FindCourse(GameData.LessonID))
                    {
                        FindFileManager._instance.ClearAllListByLesson();
                        FindFileManager._instance.FindFile();
                    }
                    else
                    {
                        if (Panel_InClass.gameObject.activeSelf)
                        {
                            Panel_InClass.GetComponent<InClassManager>().OpenTips();
                        }

                    }
                  



                }
                break;
            //学生端上课
            case 05:
                // Student-led mode, the mirror of message 4: isScreen becomes false, the teacher
                // panel shows and the screen panel hides, followed by the same course reload.
                if (mes != null && isGetMes05)
                {
                    isGetMes05 = false;
                    if (GameData.isOpenEva)
                    {
                        InClassManager._instance.CloseEva();
                        Debuger.Log("关闭评分界面");
                    }
                    Panel_InClass.gameObject.SetActive(true);
                    Panel_Screen.gameObject.SetActive(false);
                    Panel_Teacher.gameObject.SetActive(true);
                    GameData.isScreen = false;
                    if (FindFileManager._instance.FindCourse(GameData.LessonID))
                    {
                        FindFileManager._instance.ClearAllListByLesson();
                        FindFileManager._instance.FindFile();
                    }
                    else
                    {

                        if (Panel_InClass.gameObject.activeSelf)
                        {
                            Panel_InClass.GetComponent<InClassManager>().OpenTips();
                        }
                    }



                }
                break;
            //教师端准备
            case 06:
                // Answers the teacher's ready signal by repeating the phone number as message 1,
                // the same reply Update sends when the student id arrives.
                if (mes != null && isGetMes06)
                {
                    isGetMes06 = false;
               
                    sendMes(1, GameData.StudentMessage.Phone);
                    GameData.isInClass = true;


                }
                break;
            //开启评分界面
            case 07:
                // Turns all lights off, then reports the best stored score. Sorting ascending and
                // taking the last entry gives the maximum: [60, 85, 72] sorts to [60, 72, 85] and
                // index 2 yields 85. Dic_Notes must hold a key for that score or the lookup
                // throws. Nothing is sent when List_Score is empty.
                if (mes != null && isGetMes07)
                {
                    isGetMes07 = false;
                    Manager._instance.OnBtnPutOutAllLightClick();
                  
                    // One play or several: the best score (0-100) is sent.
                    if (GameData.List_Score.Count > 0)
                    {
                        //向上排序
                        GameData.List_Score.Sort();
                        //获得数组中最大的数
                        int high = GameData.List_Score.Count - 1;
                        GameData.scoreHighest = GameData.List_Score[high];
                        GameData.Str_Synthesize = GameData.Dic_Notes[GameData.scoreHighest];
                        int Score = GameData.scoreHighest;
                        // Each reported best score is kept in List_ScoreAll for the average that
                        // message 70 computes.
                        GameData.List_ScoreAll.Add(Score);
                        // The teacher gets the score as message 4 and the play record as message
                        // 5. The same values go to the result service as a GET query with sid,
                        // part_id (GameData.courseID), score and playRecord.
                        sendMes(4, Score.ToString());
                        sendMes(5, GameData.Str_Synthesize);
                        StartCoroutine(SendMeg(GameData.UploadOrUpdateStuResult + "sid=" + GameData.StudentMessage.ID + "&part_id=" + GameData.courseID + "&score=" + (Score) + "&playRecord=" + GameData.Str_Synthesize));
                        Player._instance.Clear();

                    }
                }


                break;
            //取消跟弹
            case 08:
                // Cancels follow play. It closes the score view, removes the flash view only in
                // FOLLOWPLAY1, and stops video and MIDI when their states are not NULL.
                if (mes != null && isGetMes08)
                {
                    isGetMes08 = false;
                    Manager._instance.OnBtnPutOutAllLightClick();
                    if (GameData.isOpenEva)
                    {
                        InClassManager._instance.CloseEva();
                    }
                    if (GameData.playType == GameData.PlayType.FOLLOWPLAY1)
                    {
                        Panel_InClass.GetComponent<InClassManager>().DestroyFlash();
                    }
                    if (GameData.videoPlayState != GameData.VideoPlayState.NULL)
                    {
                        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
                    }
                    if (GameData.MIDIplayState != GameData.MIDIPlayState.NULL)
                    {
                        Panel_Teacher.GetComponent<Player>().Stop();
                    }
                    // On Android, the percussion call here runs only when GameData.isPercussion is
                    // false.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        if (!GameData.isPercussion)
                        {
                            USBData.PercussionOFF();
                        }
                    }




                }
                break;
            //学生端开始跟弹
            case 09:
                // Starts follow play. In FOLLOWPLAY1 the student sends message 3 with "0",
                // restarts the in-class timer and leaves the MIDI player alone; other modes stop
                // and restart MIDI. In FINISHPLAY2, PlaySongManager's DesSign is also called.
                if (mes != null && isGetMes09)
                {
                    isGetMes09 = false;
                    if (GameData.isOpenEva)
                    {
                        InClassManager._instance.CloseEva();
                    }
                    Manager._instance.OnBtnPutOutAllLightClick();
                    if (GameData.playType == GameData.PlayType.FOLLOWPLAY1)
                    {
                        sendMes(3, "0");
                        Panel_InClass.GetComponent<InClassManager>().RefeashTimer();

                    }
                    if (GameData.playType == GameData.PlayType.FINISHPLAY2)
                    {
                        PlaySongManager._instance.DesSign();
                    }

                    // Video in any state other than NULL is stopped first. MoviePlay then runs
                    // only if GameData.videoPlayState reads NULL, so the second test depends on
                    // the state MovieStop leaves behind.
                    if (GameData.videoPlayState != GameData.VideoPlayState.NULL)
                    {
                        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
                    }
                    if (GameData.MIDIplayState != GameData.MIDIPlayState.NULL && GameData.playType != GameData.PlayType.FOLLOWPLAY1)
                    {
                        Panel_Teacher.GetComponent<Player>().Stop();
                    }
                    if (GameData.videoPlayState == GameData.VideoPlayState.NULL)
                    {
                        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoviePlay();
                    }
                    // ClickToPlay is skipped when the MIDI state still reads PLAYING after the
                    // Stop above.
                    if (GameData.MIDIplayState != GameData.MIDIPlayState.PLAYING && GameData.playType != GameData.PlayType.FOLLOWPLAY1)
                    {
                        Panel_Teacher.GetComponent<Player>().ClickToPlay();
                    }

                }
                break;
            //结课离开演示区
            case 10:
                // Ends the class. It closes the score view through PlaySongManager, zeroes the
                // added-score counters and getmesNum, and clears isUpdate, so message 12 reports
                // "lose" until a new upload succeeds. It then stops media and hides all five
                // panels. On Android, percussion is turned off whatever isPercussion holds.
                if (mes != null && isGetMes10)
                {
                    isGetMes10 = false;
                    if (GameData.isOpenEva)
                    {
                        PlaySongManager._instance.CloseEva();
                    }
                    GameData.scoreHight_Add = 0;
                    GameData.Score_Z_Add = 0;
                    isUpdate = false;
                    if (Application.platform == RuntimePlatform.Android)
                    {

                        USBData.PercussionOFF();

                    }
                    if (GameData.videoPlayState != GameData.VideoPlayState.NULL)
                    {
                        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
                    }
                    if (GameData.MIDIplayState != GameData.MIDIPlayState.NULL)
                    {
                        Panel_Teacher.GetComponent<Player>().Stop();
                    }
                    GameData.getmesNum = 0;
                    Manager._instance.OnBtnPutOutAllLightClick();
                    GameData.isInClass = false;
                    Panel_InClass.gameObject.SetActive(false);
                    Panel_Screen.gameObject.SetActive(false);
                    Panel_Teacher.gameObject.SetActive(false);
                    Panel_PlayVideo.gameObject.SetActive(false);
                    Panel_PlaySong.gameObject.SetActive(false);


                }
                break;
            //视频暂停
            case 11:
                // Content "0" pauses; any other content resumes. Both act only outside screen
                // mode, and resuming also closes an open score view.
                if (mes != null && isGetMes11)
                {
                    isGetMes11 = false;
                    if (mes.Equals("0"))
                    {
                        if (!GameData.isScreen)
                        {
                            if (GameData.videoPlayState == GameData.VideoPlayState.PLAYING)
                            {
                                Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoviePause();
                            }
                            if (GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING)
                            {
                                Panel_Teacher.GetComponent<Player>().Pause();
                            }
                        }
                    }
                    else
                    {

                        if (GameData.isOpenEva)
                        {
                            InClassManager._instance.CloseEva();
                        }
                        if (!GameData.isScreen)
                        {
                            // FINISHPLAY2 and RHYTHMPLAY1 load their video with PrepareVideo, and
                            // resuming there starts video and MIDI from any state other than
                            // PLAYING. Other modes resume only from PAUSE, so stopped media stays
                            // stopped.
                            if (GameData.playType != GameData.PlayType.FINISHPLAY2 && GameData.playType != GameData.PlayType.RHYTHMPLAY1)
                            {
                                if (GameData.videoPlayState == GameData.VideoPlayState.PAUSE)
                                {
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoviePlay();
                                }
                                if (GameData.MIDIplayState == GameData.MIDIPlayState.PAUSE)
                                {
                                    Panel_Teacher.GetComponent<Player>().ClickToPlay();
                                }
                            }
                            else
                            {
                                if (GameData.videoPlayState != GameData.VideoPlayState.PLAYING)
                                {
                                    Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoviePlay();
                                }
                                if (GameData.MIDIplayState != GameData.MIDIPlayState.PLAYING)
                                {
                                    Panel_Teacher.GetComponent<Player>().ClickToPlay();
                                }
                            }

                        }

                    }
                }
                break;
            case 12:
                // Reports whether the last score upload succeeded, as message 6 with "success" or
                // "lose". isUpdate starts false, and only SendScoreALL sets it to true.
                if (mes != null && isGetMes12)
                {
                    isGetMes12 = false;
                    if (isUpdate)
                    {
                        sendMes(6, "success");
                    }
                    else
                    {
                        sendMes(6, "lose");
                    }
                    
                }
                break;
            //情景课程查询成绩
            case 70:
                // Averages every best score kept by message 7, using integer division: [80, 91]
                // sums to 171, and 171 / 2 gives 85. With no scores the result is 0 and no
                // division happens.
                if (mes != null && isGetMes13)
                {
                    isGetMes13 = false;
                    int sum = 0;
                    foreach (int sc in GameData.List_ScoreAll)
                    {
                        sum += sc;

                    }
                    int score = GameData.List_ScoreAll.Count == 0 ? 0 : sum / GameData.List_ScoreAll.Count;
                    // part_id here is the lesson id, so GameData.LessonID must parse as an integer
                    // or int.Parse throws before the upload starts. By then the average has
                    // already gone to the teacher as message 4.
                    sendMes(4, score.ToString());
                    StartCoroutine(SendScoreALL(GameData.UploadOrUpdateStuResult + "sid=" + GameData.StudentMessage.ID
                    + "&part_id=" + int.Parse(GameData.LessonID) + "&score=" + score));
                }
                break;
        }
        // Every handled message, including an unknown id, schedules OpenGetMes one second later.
        // Several messages in quick succession queue several resets.
        Invoke("OpenGetMes", 1);
    }
    /// <summary>
    /// Re-arms all thirteen gates at once, not only the one that was used.
    /// </summary>
    void OpenGetMes()
    {
        isGetMes01 = true;
        isGetMes02 = true;
        isGetMes03 = true;
        isGetMes04 = true;
        isGetMes05 = true;
        isGetMes06 = true;
        isGetMes07 = true;
        isGetMes08 = true;
        isGetMes09 = true;
        isGetMes10 = true;
        isGetMes11 = true;
        isGetMes12 = true;
        isGetMes13 = true;

    }
    /// <summary>
    /// The offline notice has to go out before SocketQuit, which closes the client the send needs.
    /// </summary>
    void OnApplicationQuit()
    {
        SocketSend(GetLocalIp() + "下线了!!!");
        SocketQuit();
    }

    /// <summary>  
    /// 获取本机IP地址  
    /// </summary>  
    /// <returns></returns>  
    private static string GetLocalIp()
    {
        // Returns the last IPv4 address that the host name resolves to, or an empty string when
        // there is none; in that case the online and offline notices carry only their status text.
        // Comparing the AddressFamily name to "InterNetwork" is the same test as comparing against
        // AddressFamily.InterNetwork.
        string localIp = string.Empty;
        string HostName = Dns.GetHostName(); //得到主机名  
        IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
        for (int i = 0; i < IpEntry.AddressList.Length; i++)
        {
            //从IP地址列表中筛选出IPv4类型的IP地址  
            //AddressFamily.InterNetwork表示此IP为IPv4,  
            //AddressFamily.InterNetworkV6表示此地址为IPv6类型  
            if (IpEntry.AddressList[i].AddressFamily.ToString() == "InterNetwork")
            {
                localIp = IpEntry.AddressList[i].ToString();
            }
        }
        return localIp;
    }
    void OnDestroy()
    {

        // Unity also calls this on exit after OnApplicationQuit, so SocketQuit can run a second
        // time here.
        SocketQuit();
    }


    //判断IP是否存在
    bool IPExistence(string ip, Dictionary<int, string> students)
    {
        // Without key 1, stores ip under key 1 and returns false. Otherwise each pair overwrites
        // isIP, so only the pair enumerated last decides: {1:"a", 2:"b"} with ip "a" returns true
        // when "b" comes last, since "b" differs.
        bool isIP = false;
        if (!students.ContainsKey(1))
        {
            students.Add(1, ip);
            isIP = false;
        }
        else
        {


            foreach (KeyValuePair<int, string> key in students)
            {
                Debuger.Log(key.Value + "+++" + ip);
                if (!ip.Equals(key.Value))
                {
                    isIP = true;

                }
                else
                {
                    isIP = false;
                }
            }
        }
        return isIP;
    }
    /// <summary>
    /// Sends a GET through Unity's WWW, and the coroutine waits until it completes. The outcome is
    /// only logged; nothing is retried or reported to the teacher.
    /// </summary>
    IEnumerator SendMeg(string url)
    {
        Debuger.Log(url);
        WWW w = new WWW(url);
        // The coroutine resumes once the request has finished, whether it succeeded or failed.
        yield return w;
        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);



        }
    }
    /// <summary>
    /// Sends the same kind of request as SendMeg, but records the outcome in isUpdate for message
    /// 12. Only on success does it clear List_ScoreAll, so the next average starts from new scores;
    /// on failure the stored scores are kept.
    /// </summary>
    IEnumerator SendScoreALL(string url)
    {
        Debuger.Log(url);
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
            isUpdate = false;
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
            isUpdate = true;
            GameData.List_ScoreAll.Clear();
        }



    }
    //字符串转base64
    public static string StringToBase64String(string value)
    {
        // UnicodeEncoding is UTF-16 little-endian: two bytes for each character in the basic
        // range, and GetBytes writes no byte-order mark.
        byte[] bytes = new UnicodeEncoding().GetBytes(value);
        // Base64 needs four characters per three bytes, rounded up: "ab" is 4 bytes, ceil(4/3) = 2
        // groups, so 8 characters including padding.
        int outlen = (int)Math.Ceiling((double)bytes.Length / 3) * 4;
        char[] outArr = new char[outlen];

        Convert.ToBase64CharArray(bytes, 0, bytes.Length, outArr, 0);
        string output = new string(outArr);
        return output;
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="base64">Base64位数组</param>
    /// <returns>返回字符串.</returns>
    public static string Base64StringToString(string base64)
    {
        // Reverses StringToBase64String: it decodes the base64 text and reads the bytes as UTF-16
        // little-endian.
        char[] cbase64 = base64.ToCharArray();
        byte[] outBytes = Convert.FromBase64CharArray(cbase64, 0, cbase64.Length);

        return new UnicodeEncoding().GetString(outBytes);
    }

    //byte[] to base64
    public static string toBase64(byte[] binBuffer)
    {
        // Uses the same length rule as StringToBase64String: a 10-byte datagram gives ceil(10/3) =
        // 4 groups, or 16 characters.
        int outlen = (int)Math.Ceiling((double)binBuffer.Length / 3) * 4;
        char[] outArr = new char[outlen];
        Convert.ToBase64CharArray(binBuffer, 0, binBuffer.Length, outArr, 0);
        string output = new String(outArr);
        return output;
    }
    //base64to byte[]
    public static byte[] Base64ToBytes(string base64)
    {
        // The senders use this to turn the base64 text straight back into the bytes that go on the
        // wire.
        char[] cbase64 = base64.ToCharArray();
        byte[] outBytes = Convert.FromBase64CharArray(cbase64, 0, cbase64.Length);

        return outBytes;
    }

    #endregion

}
