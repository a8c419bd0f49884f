using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>In class: the teacher station stand-in on 127.0.0.2, the lesson downloaded.</summary>
public abstract class ClassTest : AccountTest
{
    protected readonly Teacher Teacher;

    protected ClassTest()
    {
        // Login and the wait for 1|10|lessonID both run here, so every ClassTest begins with the
        // student already connected to this teacher. Until fails the test after ten seconds if the
        // message never comes.
        Teacher = new Teacher("127.0.0.2", 8001) { Log = System.IO.TextWriter.Null };
        LogIn("13800000001", "123456");
        Until(() => Heard("1|10|lessonID"));
    }

    /// <summary>
    /// Reads Received under its lock, as every read of that list in this file does.
    /// </summary>
    protected bool Heard(string message) { lock (Teacher.Received) return Teacher.Received.Contains(message); }

    /// <summary>The teacher sends a message; the student takes one a second.</summary>
    protected void Send(string message)
    {
        Teacher.Send(message);
        // The 1.1 seconds gives the once-a-second handling a margin, so that each message is acted
        // on before the caller's next step.
        Frames(1.1f);
    }

    /// <summary>The teacher starts the play, the student plays it well and sends its score when asked.</summary>
    protected void PlayAndSendTheScore()
    {
        Teacher.Send("9|0");
        PlayAlong(() => GameData.isOpenEva);
        // Max throws on an empty list, so the play must have recorded at least one score by the
        // time isOpenEva is set.
        int score = GameData.List_Score.Max();
        Assert.True(score > 0);
        Frames(1.1f);
        Send("7|0");
        // The reply is matched as 1|4| followed by that score in decimal; for example, a best of
        // 87 must arrive as "1|4|87".
        Until(() => Heard("1|4|" + score));
    }

    protected string Video { get { return Commands.Find("Canvas/Panel_PlayVideo/Video").GetComponent<MediaPlayerCtrl>().m_strFileName; } }

    public override void Dispose()
    {
        // The teacher closes before the base disposal, which then closes the student client and
        // stops the lesson server.
        Teacher.Close();
        base.Dispose();
    }
}

public class InClassTests : ClassTest
{
    [Fact]
    public void TeacherMessagesPlayTheLessonAndScoreThePerformance()
    {
        // StudentId 1 and the 1|1|<phone> message both come from the login in the constructor.
        Assert.Equal("1", StudentClient._Init.StudentId);
        Assert.True(Heard("1|1|13800000001"));
        DownloadLesson1();
        Send("2|1");
        Send("5|0");
        Assert.True(Shown("Canvas/Panel_InClass") && Shown("Canvas/Panel_Teacher"));
        // the overall score asked before anything was played
        Send("70|0");
        // Nothing has been played yet, so the reported score is 0.
        Assert.True(Heard("1|4|0"));
        Send("1|2,0");
        // The clip chosen by 1|2,0 sits under lesson folder 1. 1|2,5 still gives demo.mp4, and
        // 1|24,0 switches to finish2 under course 12, for which Player loads five lines.
        Assert.EndsWith("/1/12,101/12,121,1/demo.mp4", Video);
        Frames(0.5f);
        Assert.Equal(GameData.VideoPlayState.PLAYING, GameData.videoPlayState);
        Send("1|2,5");
        Assert.EndsWith("/demo.mp4", Video);
        Send("1|24,0");
        Assert.EndsWith("/12,125,5/finish2.mp4", Video);
        Assert.Equal(12, GameData.courseID);
        Assert.Equal(5, Player._instance.LineList.Count);
        PlayAndSendTheScore();
        Assert.True(Shown("Canvas/Panel_InClass/panel_Evaluate"));
        // The performance report starts with 1|5| and carries 1500 between two bars.
        Assert.Contains(Teacher.Received, m => m.StartsWith("1|5|") && m.Contains("|1500|"));
        // 10|0 ends the class: the in-class panel closes and isInClass is cleared.
        Send("10|0");
        Assert.False(Shown("Canvas/Panel_InClass"));
        Assert.False(GameData.isInClass);
    }

    [Fact]
    public void TheSecondPieceAndTheRhythmPlayFromTheDownloadedLesson()
    {
        DownloadLesson1();
        Send("2|1");
        // the lesson chosen again: its second tune's files are found once
        int q2 = FindFileManager._instance.List_HappyPlay2GenZou2_Q2.Count;
        Assert.True(q2 > 0);
        Send("2|1");
        Assert.Equal(q2, FindFileManager._instance.List_HappyPlay2GenZou2_Q2.Count);
        Send("5|0");
        Send("1|61,0");
        // 1|61,0 picks the rhythm finish clip of course 18, for which Player loads three lines.
        Assert.EndsWith("/1/18,105/18,182,2/rhythm2_finish.mp4", Video);
        Assert.Equal(18, GameData.courseID);
        Assert.Equal(3, Player._instance.LineList.Count);
        // played twice, as well both times: the teacher gets the best score as one play's
        Teacher.Send("9|0");
        PlayAlong(() => GameData.isOpenEva);
        // The first play is only waited out. Sending 1|61,0 again reselects the clip, and then
        // PlayAndSendTheScore runs the second play and reports the maximum of List_Score.
        Frames(1.1f);
        Send("1|61,0");
        PlayAndSendTheScore();
        Send("1|41,0");
        Assert.EndsWith("/1/16,103/16,162,2/play2_q1_follow1.mp4", Video);
        Send("9|0");
        // On this follow clip, 9|0 is answered with 1|3|0 instead of a score.
        Until(() => Heard("1|3|0"));
        // Each entry is a message code and a path tail split on the space. For example, "42
        // 163,3/play2_q1_follow2" sends 1|42,0 and expects the video to end with
        // /16,103/16,163,3/play2_q1_follow2.mp4.
        foreach (string code in new[] { "42 163,3/play2_q1_follow2", "43 164,4/play2_q1_finish1", "44 165,5/play2_q1_finish2", "45 166,2/play2_q2_follow1",
            "46 167,3/play2_q2_follow2", "47 168,4/play2_q2_finish1", "48 169,5/play2_q2_finish2" })
        {
            Send("1|" + code.Split(' ')[0] + ",0");
            Assert.EndsWith("/16,103/16," + code.Split(' ')[1] + ".mp4", Video);
        }
    }

    [Fact]
    public void ASecondRunGetsItsIdAgainAndALessonNotDownloadedOpensTheTips()
    {
        // Closing and nulling the client makes the rebuilt scene open a new connection. The
        // teacher then hears 1|1|13800000001 twice, once for each login.
        StudentClient.client.Close();
        StudentClient.client = null;
        Scene.Build();
        LogIn("13800000001", "123456");
        Until(() => { lock (Teacher.Received) return Teacher.Received.Count(m => m == "1|1|13800000001") == 2; });
        Assert.Equal("1", StudentClient._Init.StudentId);
        Send("5|0");
        Send("2|1");
        // This test never downloads lesson 1, so choosing it with 2|1 opens Panel_Tips.
        Assert.True(Shown("Canvas/Panel_InClass/Panel_Tips"));
    }
}

public class FollowPlayTests : ClassTest
{
    /// <summary>
    /// Counts exact matches only, under the same lock as Heard.
    /// </summary>
    int Count(string message) { lock (Teacher.Received) return Teacher.Received.Count(m => m == message); }

    void Key(int note)
    {
        Do("piano down " + note);
        Do("piano up " + note);
    }

    [Fact]
    public void RightKeysAdvanceTheExerciseAndWrongKeysAreReported()
    {
        Send("2|289");
        Send("5|0");
        Send("1|21,0");
        Assert.NotNull(Commands.Find("Canvas/Panel_InClass/#3").GetComponent<PinaoFlashOneSpectrum>());
        Frames(0.6f);
        // The counts are taken before any key, so the later waits look for one more than these
        // whatever was sent earlier.
        int right = Count("1|2|1"), wrong = Count("1|2|0");
        // showing the first note is no wrong key
        Assert.Equal(0, wrong);
        Key(60);
        // After key 60 the 1|3| report reads 0.08333334, which is 1/12. The wrong key 61 adds a
        // 1|2|0, and key 62 then brings the report to 0.1666667, which is 2/12.
        Until(() => Count("1|2|1") == right + 1 && Heard("1|3|0.08333334"));
        Frames(0.6f);
        Key(61);
        Until(() => Count("1|2|0") == wrong + 1);
        Frames(0.6f);
        Key(62);
        Until(() => Heard("1|3|0.1666667"));
    }

    [Theory]
    [InlineData("900", typeof(ElasticPinao))]
    [InlineData("376", typeof(PinaoFlashDoubleSpectrum))]
    [InlineData("1011", typeof(PinaoFlashFourSpectrum))]
    public void EachLessonLoadsItsExerciseAndAnswersTheKeys(string lesson, System.Type exercise)
    {
        Send("2|" + lesson);
        Send("5|0");
        Send("1|21,0");
        Assert.NotNull(Commands.Find("Canvas/Panel_InClass/#3").GetComponent(exercise));
        Frames(0.6f);
        Assert.False(Heard("1|2|0"));
        int replies;
        // Snapshots the reply count, so the wait below searches only replies sent after key 60,
        // and an earlier 1|2|1 cannot satisfy it.
        lock (Teacher.Received) replies = Teacher.Received.Count;
        Key(60);
        // 60 is the first key of each exercise
        Until(() => { lock (Teacher.Received) return Teacher.Received.Skip(replies).Contains("1|2|1"); });
    }
}

public class UsbPianoTests : AppTest
{
    const string K = "Canvas_Piano";

    /// <summary>
    /// Returns the newest frame written to the USB link, and throws if none has been sent.
    /// </summary>
    static byte[] Last() { lock (AndroidJavaObject.sent) return AndroidJavaObject.sent[AndroidJavaObject.sent.Count - 1]; }

    [Fact]
    public void StateLightsVoicesAndScreenKeysReachThePiano()
    {
        Do("piano state link-success");
        // A tenth of a second of frames lets the link state reach isPianoLink; link-break at the
        // end clears it the same way.
        Frames(0.1f);
        Assert.True(GameData.isPianoLink);
        Do("call " + K + "/Btn_LightBlue Manager.OnLightBlueClick");
        Do("call " + K + "/Btn_PutUpAllLight Manager.OnBtnPutUpAllLightClick");
        // Only the newest frame is compared, after both light calls have run.
        Assert.Equal(new byte[] { 4, 240, 77, 76, 4, 76, 69, 87 + 21, 6, USBData.Blue, 0, 247 }, Last());
        Do("call " + K + "/Btn_AllMute Manager.OnBtnAllMuteClick");
        Assert.Equal(new byte[] { 25, 143, 87 + 21, 0 }, Last());
        // There is one child for each instrument plus one more.
        Assert.Equal(Instrument.Instruments.Length + 1, Commands.Find(K + "/Voices").transform.childCount);
        Do("call " + K + "/Voices/#3 Manager.OnMusicTypeClick");
        Assert.Equal(new byte[] { 4, 240, 77, 76, 4, 76, 70, 2, 6, 1, 0, 247 }, Last());
        int before;
        lock (AndroidJavaObject.sent) before = AndroidJavaObject.sent.Count;
        Do("click " + K + "/Keys/Key39");
        // A screen key click sends several frames. The first and third are compared, and the one
        // between them is not checked.
        lock (AndroidJavaObject.sent)
        {
            Assert.Equal(new byte[] { 25, 159, 60, 127 }, AndroidJavaObject.sent[before]);
            Assert.Equal(new byte[] { 25, 143, 60, 0 }, AndroidJavaObject.sent[before + 2]);
        }
        Do("piano state link-break");
        Frames(0.1f);
        Assert.False(GameData.isPianoLink);
    }
}
