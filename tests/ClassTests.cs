using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>In class: the teacher station stand-in on 127.0.0.2, the lesson downloaded.</summary>
public abstract class ClassTest : HomeTest
{
    protected readonly Teacher Teacher;

    protected ClassTest()
    {
        Teacher = new Teacher("127.0.0.2", 8001) { Log = System.IO.TextWriter.Null };
        StudentClient.client.Close();
        StudentClient._Init.InitSocket();
        Until(() => Heard("1|10|lessonID"));
    }

    protected bool Heard(string message) { lock (Teacher.Received) return Teacher.Received.Contains(message); }

    /// <summary>The teacher sends a message; the student takes one a second.</summary>
    protected void Send(string message)
    {
        Teacher.Send(message);
        Frames(1.1f);
    }

    protected string Video { get { return Commands.Find("Canvas/Panel_PlayVideo/Video").GetComponent<MediaPlayerCtrl>().m_strFileName; } }

    public override void Dispose()
    {
        Teacher.Close();
        base.Dispose();
    }
}

public class InClassTests : ClassTest
{
    [Fact]
    public void TeacherMessagesPlayTheLessonAndScoreThePerformance()
    {
        Assert.Equal("1", StudentClient._Init.StudentId);
        Assert.True(Heard("1|1|13800000001"));
        DownloadLesson1();
        Send("2|1");
        Send("5|0");
        Assert.True(Shown("Canvas/Panel_InClass") && Shown("Canvas/Panel_Teacher"));
        Send("1|2,0");
        Assert.EndsWith("/1/12,101/12,121,1/demo.mp4", Video);
        Frames(0.5f);
        Assert.Equal(GameData.VideoPlayState.PLAYING, GameData.videoPlayState);
        Send("1|2,5");
        Assert.EndsWith("/demo.mp4", Video);
        Send("1|24,0");
        Assert.EndsWith("/12,125,5/finish2.mp4", Video);
        Assert.Equal(12, GameData.courseID);
        Assert.Equal(5, Player._instance.LineList.Count);
        Teacher.Send("9|0");
        // the student plays each note as it lights
        int played = -1;
        Until(() =>
        {
            int key = Player._instance.shouldClickNum;
            if (GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING && key != played && key > 0)
            {
                Commands.Run("piano down " + (key + 21), System.IO.TextWriter.Null);
                Frames(0.05f);
                Commands.Run("piano up " + (key + 21), System.IO.TextWriter.Null);
                played = key;
            }
            return GameData.isOpenEva;
        });
        Assert.True(Shown("Canvas/Panel_InClass/panel_Evaluate"));
        int score = GameData.List_Score.Single();
        Assert.True(score > 0);
        Frames(1.1f);
        Send("7|0");
        Until(() => Heard("1|4|" + score));
        Assert.Contains(Teacher.Received, m => m.StartsWith("1|5|") && m.Contains("|1500|"));
        Send("10|0");
        Assert.False(Shown("Canvas/Panel_InClass"));
        Assert.False(GameData.isInClass);
    }

    [Fact]
    public void LessonNotDownloadedOpensTheTips()
    {
        Send("5|0");
        Send("2|1");
        Assert.True(Shown("Canvas/Panel_InClass/Panel_Tips"));
    }
}
