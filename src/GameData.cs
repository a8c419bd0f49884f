/*
 * Holds the app's shared global state as static fields: student details, current lesson and
 * playback modes, scores, flags, and the server endpoint addresses used by screens such as the
 * demo-lesson manager. Nothing is per-instance, so every reader and writer shares one copy for the
 * whole run, and values survive scene loads. It also offers helpers that parse a play-and-mistake
 * record string into logged values. Other helpers switch a button between an enabled look and a
 * disabled look by loading sprites by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour
{
    public static string LessonID;
    public static int text_ID;
    public static string teacherIP;
    public static int courseID;

    /// <summary>
    /// Groups the current student's details; being static, one set of values is shared app-wide and
    /// stays until overwritten.
    /// </summary>
    public static class StudentMessage
    {
        public static string Phone;
        public static int ID;
        public static string PWD;
        public static string Name;
        public static int School_ID;
        public static int Grade_ID;
        public static int Class_ID;
    }

    public enum PlayType
    {
        FOLLOWPLAY1,
        FOLLOWPLAY2,
        FINISHPLAY1,
        FINISHPLAY2,
        RHYTHMPLAY1,
        RHYTHMPLAY2,
        NORMAL,
        /// <summary>
        /// FOLLOWPLAY0 and SERVER are aliases carrying the same numbers as FOLLOWPLAY1 (0) and
        /// FOLLOWPLAY2 (1), so comparisons cannot tell them apart and a switch cannot list both
        /// names of one pair as separate cases.
        /// </summary>
        FOLLOWPLAY0 = FOLLOWPLAY1,
        SERVER = FOLLOWPLAY2
    }

    public enum FollowPlayType
    {
        TOGETHER1,
        TOGETHER2Q1,
        TOGETHER2Q2,
        /// <summary>
        /// FOLLOW_PLAY is an alias of TOGETHER1; both are 0.
        /// </summary>
        FOLLOW_PLAY = TOGETHER1
    }

    public enum HomeworkState
    {
        MusicTheory,
        Rhythm,
        Music
    }
    
    public enum MIDIPlayState
    {
        STOP,
        PLAYING,
        PAUSE,
        /// <summary>
        /// NULL equals STOP (0), so the default value of a field of this type reads as STOP.
        /// </summary>
        NULL = STOP
    }

    public enum VideoPlayState
    {
        STOP,
        PLAYING,
        PAUSE,
        NULL = STOP
    }

    /// <summary>
    /// Starts as NORMAL; left unassigned, a PlayType would default to 0, which is FOLLOWPLAY1.
    /// </summary>
    public static PlayType playType = PlayType.NORMAL;
    /// <summary>
    /// Not initialised, so it starts at 0, which is TOGETHER1 (also FOLLOW_PLAY).
    /// </summary>
    public static FollowPlayType followPlayType;
    public static HomeworkState homeworkState = HomeworkState.MusicTheory;

    public static RectDetail currentRect;
    public static int scoreHighest;
    public static int getmesNum = 0;
    public static int _num = 0;
    public static float scoreHight_Add;
    public static float Score_Z;
    public static float Score_Z_Add;
    public static string Str_Record;
    public static string Str_Misstake;
    public static string Str_Synthesize;

    public static string VideoName = string.Empty;
    public static string FileName = string.Empty;
    public static string FilePath = string.Empty;
    public static string PngName = string.Empty;

    public static MIDIPlayState MIDIplayState = MIDIPlayState.STOP;
    public static VideoPlayState videoPlayState = VideoPlayState.STOP;

    public static int times_Num = 0;

    /// <summary>
    /// Shared list instances: adding to or clearing them from any screen affects every other
    /// reader.
    /// </summary>
    public static List<int> List_ScoreAll = new List<int>();
    public static List<int> List_Score = new List<int>();

    public static Dictionary<int, string> Dic_Notes = new Dictionary<int, string>();

    public static string ID;
    public static string PassWord;

    /// <summary>
    /// isPing is the only flag in this group that starts true.
    /// </summary>
    public static bool isPing = true;
    public static bool isOpenEva = false;
    public static bool isScreen = false;
    public static bool isSendMeg = false;
    public static bool isLinkOK = false;
    public static bool isPianoLink = false;
    public static bool isRepeat = false;
    public static bool isPercussion = false;
    public static bool isInClass = false;
    public static bool isPress = false;
    public static int pressNum = 0;
    public static string getmesType = string.Empty;
    public static string playName;

    public static System.TimeSpan CrTime;
    public static double ClickTime;
    public static double UpTime;

    //互联网URL
	public static string InterQZ = "http://app.lessons.example";

	/// <summary>
	/// Video paths from the server are appended directly to this base, as DemoClassManager does
	/// with each lesson's path.
	/// </summary>
	public static string InterVideoCourse = "http://video.lessons.example";

    /// <summary>
    /// Static initializers run in declaration order, so InterQZ is already set here. Each endpoint
    /// string is built once, so later changes to InterQZ do not reach it. Every endpoint ends with
    /// '?', leaving callers to append their query parameters, such as "p=1".
    /// </summary>
    public static string InternetCheckPhoneNum = InterQZ + "/api/index/isPhoneExist?";
    public static string InternetLogin = InterQZ + "/api/index/phonelogin?";
    //输入账号后，登陆
    public static string InternetSendCode = InterQZ + "/sendSMSValiCode?";
    //发送验证码
    public static string InternetRegister = InterQZ + "/api/index/phonereg?";
    //注册
    public static string InternetVerify = InterQZ + "/api/index/isVelicodeRight?";
    //验证码比对
    public static string InternetSetNewPWD = InterQZ + "/api/index/phoneforgetpwd?";
    //设置新密码
    public static string InterDemoClass = InterQZ + "/api/demolesson?";
    //Demo课堂
    public static string AboutMe = InterQZ + "/api/student/detail?";
    //我的课表
    public static string InterMessage = InterQZ + "/api/student/getNotificationTop?";
    //消息通知
    public static string TeacherInfo = InterQZ + "/api/teacher/detail?";
    //老师个人信息
    public static string ClassMusic = InterQZ + "/api/student/class?";
    //课堂音乐
    public static string TheoryVideo = InterQZ + "/api/student/class?";
    //课堂视频
    public static string Course = InterQZ + "/api/student/getCourses?";
    //课程列表
    public static string GetChildCourse = InterQZ + "/api/student/getChildCourse?";
    //点击章节获取该章下的子课程
    public static string GetResources = InterQZ + "/api/student/getResources?";
    //点击视频章获取该章下的视频数据
    public static string GetLessonResources = InterQZ + "/api/student/getLessonResources?";
    //根据课ID获取视频数据
    public static string GetCurrentTime = InterQZ + "/api/index/getCurrentTime?";
    //获取服务器时间
    public static string GetAllGreetings = InterQZ + "/api/index/getAllGreetings?";
    //获取节奏库
    public static string SendMeg = InterQZ + "/api/student/uploadOrUpdateStuResult?";
    //上传作业
    public static string checkIsUpdateGreetings = InterQZ + "/api/index/checkIsUpdateGreetings?";
    //检查节奏是否更新
    public static string GetIpByClass = InterQZ + "/api/student/getIpByClass?";
    //获取老师IP
    public static string GetLessonByGid = InterQZ + "/api/student/getLessonByGid?";
    //根据课程id获取课ID
    public static string GetCourseByLessonId = InterQZ + "/api/student/getCourseByLessonId?";
    //根据课id查找设置的课程
    public static string GetHomeTaskByLessonId = InterQZ + "/api/student/getHomeTaskByLessonId?";
    //课后作业
    public static string UploadOrUpdateStuResult = InterQZ + "/api/index/uploadOrUpdateStuResult?";
    //根据学生ID课ID上传成绩
    public static string GetStuResult = InterQZ + "/api/student/getStuResult?";
    //下载服务器文件
    public static string GetFileCountByLesson = InterQZ + "/api/index/getFileCountByLesson?";
    //获取文件数
    public static string Version = InterQZ + "/api/version?";
    //更新版本
    public static string GetLessonScoreByStudent = InterQZ + "/api/student/getLessonScoreByStudent?";
    //根据课堂ID获取该课堂演奏记录
    public static string GetStuHomeworkAnswer = InterQZ + "/api/student/getStuHomeworkAnswer?";
    //获取学生的课后练习记录
    public static string SubmitOrUpdateStuHomeworkAnswer = InterQZ + "/api/student/submitOrUpdateStuHomeworkAnswer?";
    //提交或更新学生的课后练习记录

    public static void resolveStr(string Str)
    {
        // Expects a play record and a mistake record joined by '%'. Without a '%', sArray has one
        // element and reading sArray[1] throws. Any parts after the second are ignored.
        string[] sArray = Str.Split('%');
        string str1 = sArray[0];
        string str2 = sArray[1];
        Debuger.Log("弹奏记录:" + str1);
        Debuger.Log("错误记录:" + str2);

        // Play records are split on ']' and only logged, one log line per piece.
        string[] sArray1 = str1.Split(']');
        foreach (var item in sArray1)
        {
            Debuger.Log("每行弹奏记录:" + item);
        }

        string[] sArray2 = str2.Split(']');
        // Stopping at Length - 1 skips the piece after the last ']', which is empty when the text
        // ends with ']'. For example, "1,2/3,4]5,6/7,8]" splits into three pieces, and the first
        // two are parsed as mistakes.
        for (int i = 0; i < sArray2.Length - 1; i++)
        {
            // Each mistake is "x,y/w,h": the part before '/' is read as the mark's position and
            // the part after as its size, and both are only logged. float.Parse uses the current
            // culture, so the decimal separator is read according to the device's locale.
            string[] str22 = sArray2[i].Split('/');

            string[] strVector1 = str22[0].Split(',');
            Vector2 vector1 = new Vector2();
            vector1.x = float.Parse(strVector1[0]);
            vector1.y = float.Parse(strVector1[1]);
            Debuger.Log("错误标记坐标:" + vector1.x + "," + vector1.y);

            string[] strVector2 = str22[1].Split(',');
            Vector2 vector2 = new Vector2();
            vector2.x = float.Parse(strVector2[0]);
            vector2.y = float.Parse(strVector2[1]);
            Debuger.Log("错误标记大小:" + vector2.x + "," + vector2.y);
        }
    }

    /// <summary>
    /// Disabling the Button component stops it reacting to clicks while the object stays visible;
    /// the look changes by swapping the Image sprite.
    /// </summary>
    public static void ChangeButtonState(UnityEngine.UI.Button go, bool isClose)
    {
        if (isClose)
        {
            go.enabled = false;
            // Resources.Load returns null when no sprite of that name exists under a Resources
            // folder, which would leave the Image without a sprite.
            go.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("huianniu");
        }
        else
        {
            go.enabled = true;
            go.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("anniu");
        }
    }

    /// <summary>
    /// Same enable-and-swap steps as ChangeButtonState, but with a different pair of sprite names,
    /// so the two helpers give buttons different disabled and normal looks.
    /// </summary>
    public static void ButtonBeGray(UnityEngine.UI.Button go, bool isClose)
    {
        if (isClose)
        {
            go.enabled = false;
            go.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("huiseanniu");
        }
        else
        {
            go.enabled = true;
            go.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("anniu-chang");
        }
    }
}
