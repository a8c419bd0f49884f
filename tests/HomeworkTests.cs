using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public abstract class HomeworkTest : HomeTest
{
    protected const string M = "Canvas/Panel_MusicClass";
    protected const string H = M + "/Panel_MusHomePage/Panel_Homework";

    protected HomeworkTest()
    {
        DownloadLesson1();
        Do("call Canvas/Panel_HomePage/Btn_MusicClass HomePageManager.OnBtn_MusicClassClick");
        Until(() => Shown(H + "/Hw_Music"));
    }

    protected JsonData[] Stored(string table)
    {
        lock (Server.Store) return Server.Rows(table, null, null).ToArray();
    }
}

public class LessonTabsTests : HomeworkTest
{
    [Fact]
    public void TabsListTheGradesLessonsAndTheFirstShowsItsHomework()
    {
        string tabs = Show(M + "/Panel_MusHomePage/Tg_Group/Tg_Content");
        Assert.Contains("Text \"Lesson1\"", tabs);
        Assert.Contains("Text \"Lesson2\"", tabs);
        Assert.Equal(3, Commands.Find(M + "/Panel_MusHomePage/Tg_Group/Tg_Content").transform.childCount);
        Assert.Contains("赶快开始做作业吧", Show(M + "/Panel_MusHomePage/Tips"));
        Assert.False(Shown(H + "/Hw_MusicTheory/Panel_Lock"));
        Assert.True(Shown(H + "/Hw_Rhythm/Panel_Lock"));
        Do("click " + M + "/Panel_MusHomePage/Tg_Group/Tg_Content/#2");
        Do("call " + M + "/Panel_MusHomePage/Tg_Group/Tg_Content/#2 Tg_LessonItem.ClickToTgLesson");
        Until(() => Show(M + "/Panel_MusHomePage/Tips").Contains("本节课没有作业"));
        Assert.False(Shown(H));
    }
}

public class TheoryTests : HomeworkTest
{
    const string T = M + "/Panel_MusicTheory";
    const string A = T + "/Panel_Question/Panel_Answer_";

    void Answer(string kind, params string[] options)
    {
        Until(() => Shown(A + kind + "/" + options[0]));
        foreach (string o in options) Do("call " + A + kind + "/" + o + " UIAnswer_" + kind + ".ClickToAnswer_" + kind);
    }

    [Fact]
    public void AnswersAreMarkedScoredAndUploaded()
    {
        Do("call " + H + "/Hw_MusicTheory HomeworkManager.ClickToBtn_MusTheory");
        Answer("Text", "A");
        Assert.Contains("A {yuan3}", Show(A + "Text"));
        Assert.Contains("B {yuan2}", Show(A + "Text"));
        Assert.Contains("正确答案：Re", Show(T + "/AnswerEx"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        Until(() => Show(T + "/Panel_Question/Text_QuestionCount").Contains("2 / 3"));
        Answer("Text", "A", "C");
        Assert.DoesNotContain("{yuan3}", Show(A + "Text"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        Answer("Img", "A");
        Assert.Contains("Text \"完成\"", Show(T + "/Btn_Next"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        Assert.True(Shown(M + "/Panel_Evaluate"));
        Do("call " + M + "/Panel_Evaluate/Btn_NextToHomePage UIPanelEvaluate.Btn_NextToHomePage");
        Until(() => Stored("answers").Length == 3 && Stored("results").Length == 1);
        Assert.Equal("2", Stored("results")[0]["score"].ToString());
        Assert.Equal("143", Stored("results")[0]["part_id"].ToString());
        Assert.Equal(new[] { "A", "AC", "A" }, Stored("answers").OrderBy(a => a["hid"].ToString()).Select(a => a["answer"].ToString()).ToArray());
        Until(() => Show(H + "/Hw_MusicTheory/Panel_Star/Star0").Contains("{xingxing}"));
        Assert.False(Shown(H + "/Hw_Rhythm/Panel_Lock"));
    }
}

public class PlayedHomeworkTests : HomeworkTest
{
    const string V = M + "/Panel_PlayVideo_Music";

    /// <summary>Plays along: each note as it lights, or a wrong key instead.</summary>
    void PlayAlong(bool wrong)
    {
        int played = -1;
        Until(() =>
        {
            int key = Player._instance.shouldClickNum;
            if (GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING && key != played && key > 0)
            {
                int note = key + 21 + (wrong ? 1 : 0);
                Commands.Run("piano down " + note, System.IO.TextWriter.Null);
                Frames(0.05f);
                Commands.Run("piano up " + note, System.IO.TextWriter.Null);
                played = key;
            }
            return GameData.isOpenEva;
        });
    }

    [Fact]
    public void MusicIsPlayedScoredReplayedAndUploaded()
    {
        Do("call " + H + "/Hw_Music HomeworkManager.ClickToBtn_Music");
        Until(() => Video(V).EndsWith("/music_demo.mp4"));
        Do("call " + V + "/Btn_Next MusicVideoManager.ClickToNext");
        Until(() => Video(V).EndsWith("/music_finish.mp4"));
        PlayAlong(false);
        Assert.True(Manager._instance.Score_Pitch > 0);
        Assert.DoesNotContain("Tx_Pitch \"0%\"", Show(M + "/Panel_Evaluate"));
        Do("call " + M + "/Panel_Evaluate/Btn_Sure UIPanelEvaluate.ClickToSure");
        string S = M + "/Panel_Music/Panel_Score_Music";
        Until(() => !Show(S + "/Btn_ListenMus").Contains("disabled"));
        Assert.True(UIPanelScore_HwMusic.Score > 0);
        Assert.Equal(3, Commands.Find(S + "/Panel_Star").GetComponentsInChildren<UnityEngine.UI.Image>().Length);
        int before;
        lock (AndroidJavaObject.sent) before = AndroidJavaObject.sent.Count;
        Do("call " + S + "/Btn_Replay UIPanelScore_HwMusic.ClickToBtn_Replay");
        System.Func<int[]> replayed = () => { lock (AndroidJavaObject.sent) return AndroidJavaObject.sent.Skip(before).Where(b => b.Length == 4 && b[1] == 159).Select(b => (int)b[2]).ToArray(); };
        Until(() => replayed().Length == 5);
        Assert.Equal(new[] { 60, 62, 64, 65, 67 }, replayed());
        Do("call " + S + "/Btn_ListenMus UIPanelScore_HwMusic.ClickToBtn_ListenMus");
        Assert.True(Commands.Find(S + "/Btn_ListenMus").GetComponent<AudioSource>().isPlaying);
        Do("call " + S + "/Btn_Finish UIPanelScore_HwMusic.ClickToBtn_Finish");
        Do("call " + S + "/Panel_Finish/Btn_Finish UIPanelFinish_HwMusic.ClickToBtn_Finish");
        Until(() => Stored("results").Length == 1);
        JsonData result = Stored("results")[0];
        Assert.Equal("142", result["part_id"].ToString());
        Assert.Equal(UIPanelScore_HwMusic.Score.ToString(), result["score"].ToString());
        Assert.StartsWith("39|1500|", result["play_record"].ToString());
        Until(() => !Shown(M + "/Panel_Music"));
    }

    [Fact]
    public void WrongKeysInTheRhythmMarkMistakesAndListenHasTheFinishAudio()
    {
        Do("call " + H + "/Hw_Rhythm HomeworkManager.ClickToBtn_Rhythm");
        Until(() => Video(V).EndsWith("/rhythm_demo.mp4"));
        Assert.EndsWith("/rhythm_finish.mp4", RhythmManager.path_FinishPlayOgg);
        Do("call " + V + "/Btn_Next MusicVideoManager.ClickToNext");
        PlayAlong(true);
        Assert.Equal(0, UnityEngine.Mathf.RoundToInt(Manager._instance.Score_Pitch));
        Assert.Contains("text_Evaluate \"没获得星星", Show(M + "/Panel_Evaluate"));
        Do("call " + M + "/Panel_Evaluate/Btn_Sure UIPanelEvaluate.ClickToSure");
        string S = M + "/Panel_Rhythm/Panel_Score_Rhythm";
        Until(() => !Show(S + "/Btn_ListenMus").Contains("disabled"));
        Assert.Equal(0, UIPanelScore_HwMusic.Score);
    }

    static string Video(string panel) { return Commands.Find(panel + "/Panel_Play_Sheet").GetComponent<MediaPlayerCtrl>().m_strFileName ?? ""; }
}
