/*
 * Tests the music-class homework. Each test starts with lesson 1 downloaded and the homework page
 * open, then drives the theory quiz, music and rhythm parts through the start's commands. Results
 * are checked two ways: in the shown UI, where {xingxing} marks a lit star, and in the rows the
 * lesson server stored in its answers and results tables. Plays go through PlayAlong, which
 * presses each lit key, and with half set every other key is wrong. Repeating a part replaces its
 * stored result instead of adding one.
 */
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
        // The lesson must be downloaded before the music class opens. The wait for Hw_Music makes
        // sure the page has loaded before any test acts on it.
        DownloadLesson1();
        Do("call Canvas/Panel_HomePage/Btn_MusicClass HomePageManager.OnBtn_MusicClassClick");
        Until(() => Shown(H + "/Hw_Music"));
    }

    protected JsonData[] Stored(string table)
    {
        // The rows are copied into an array inside the lock, so the caller keeps a snapshot that
        // the server cannot change while it is being read.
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
        // For the first lesson, the theory part starts unlocked while rhythm is locked.
        Assert.False(Shown(H + "/Hw_MusicTheory/Panel_Lock"));
        Assert.True(Shown(H + "/Hw_Rhythm/Panel_Lock"));
        Do("click " + M + "/Panel_MusHomePage/Tg_Group/Tg_Content/#2");
        Do("call " + M + "/Panel_MusHomePage/Tg_Group/Tg_Content/#2 Tg_LessonItem.ClickToTgLesson");
        Until(() => Show(M + "/Panel_MusHomePage/Tips").Contains("本节课没有作业"));
        Assert.False(Shown(H));
        // the server gone: the lesson's request fails and its loading is taken down
        Server.Stop();
        Do("call " + M + "/Panel_MusHomePage/Tg_Group/Tg_Content/#1 Tg_LessonItem.ClickToTgLesson");
        Frames(1);
        // With the server stopped, one second of frames is enough for the failed request to hide
        // the loading panel.
        Assert.False(Shown(M + "/Panel_MusHomePage/Panel_Loading"));
    }
}

public class TheoryTests : HomeworkTest
{
    const string T = M + "/Panel_MusicTheory";
    const string A = T + "/Panel_Question/Panel_Answer_";

    void Answer(string kind, params string[] options)
    {
        // Waits until the first option is shown, then calls its handler for each option in order.
        // For example, Answer("Text", "A", "C") calls UIAnswer_Text.ClickToAnswer_Text on A and
        // then on C, which gives the two-letter answer AC.
        Until(() => Shown(A + kind + "/" + options[0]));
        foreach (string o in options) Do("call " + A + kind + "/" + o + " UIAnswer_" + kind + ".ClickToAnswer_" + kind);
    }

    /// <summary>Answers the three questions (the first with first, which shows mark) and goes back to the homework page.</summary>
    void Quiz(string first, string mark, string second = "AC")
    {
        Do("call " + H + "/Hw_MusicTheory HomeworkManager.ClickToBtn_MusTheory");
        // Whichever option is picked first, B shows {yuan2} and the explanation names Re.
        Answer("Text", first);
        Assert.Contains(mark, Show(A + "Text"));
        Assert.Contains("B {yuan2}", Show(A + "Text"));
        Assert.Contains("正确答案：Re", Show(T + "/AnswerEx"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        // The count text must read "2 / 3" before the second question is answered, so the answers
        // never go to the first one.
        Until(() => Show(T + "/Panel_Question/Text_QuestionCount").Contains("2 / 3"));
        Answer("Text", second.Substring(0, 1), second.Substring(1));
        // No {yuan3} mark is shown after the two-letter answer.
        Assert.DoesNotContain("{yuan3}", Show(A + "Text"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        Answer("Img", "A");
        // On the third and last question the next button reads 完成, and pressing it opens the
        // evaluation.
        Assert.Contains("Text \"完成\"", Show(T + "/Btn_Next"));
        Do("call " + T + "/Btn_Next MusicTheoryManager.ClickToNext");
        Assert.True(Shown(M + "/Panel_Evaluate"));
        Do("call " + M + "/Panel_Evaluate/Btn_NextToHomePage UIPanelEvaluate.Btn_NextToHomePage");
    }

    /// <summary>
    /// Rows are ordered by hid compared as text, so the arrays line up the same way on every read.
    /// </summary>
    string[] StoredAnswers() { return Stored("answers").OrderBy(a => a["hid"].ToString()).Select(a => a["answer"].ToString()).ToArray(); }

    [Fact]
    public void AnswersAreMarkedScoredAndUploadedAndASecondTryScoresAgain()
    {
        Quiz("A", "A {yuan3}");
        // One quiz uploads three answer rows and a single result row.
        Until(() => Stored("answers").Length == 3 && Stored("results").Length == 1);
        // The first try, starting with A, is stored as 66. The second try, starting with B, is
        // stored as 100 further down.
        Assert.Equal("66", Stored("results")[0]["score"].ToString());
        Assert.Equal("143", Stored("results")[0]["part_id"].ToString());
        Assert.Equal(new[] { "A", "AC", "A" }, StoredAnswers());
        Until(() => Show(H + "/Hw_MusicTheory/Panel_Star/Star1").Contains("{xingxing}"));
        Assert.Contains("Star2 {toumingxingxing}", Show(H + "/Hw_MusicTheory"));
        // A finished theory part unlocks rhythm, while music stays locked.
        Assert.False(Shown(H + "/Hw_Rhythm/Panel_Lock"));
        Assert.True(Shown(H + "/Hw_Music/Panel_Lock"));
        // the two-letter answer picked in the other order is right as well
        Quiz("B", "B {yuan2}", "CA");
        Assert.Contains("3颗星", Show(M + "/Panel_Evaluate/text_Evaluate"));
        // The retry replaces the first upload: there is still one result row, and the same three
        // answers now hold B, CA and A.
        Until(() => Stored("results")[0]["score"].ToString() == "100" && StoredAnswers()[0] == "B");
        Assert.Equal(new[] { "B", "CA", "A" }, StoredAnswers());
        Until(() => Show(H + "/Hw_MusicTheory/Panel_Star/Star2").Contains("{xingxing}"));
    }
}

public class PlayedHomeworkTests : HomeworkTest
{
    const string V = M + "/Panel_PlayVideo_Music";

    /// <summary>Lit stars on the evaluation, the score panel and the finish panel, after one play of the music.</summary>
    int[] PlayMusic(bool half)
    {
        const string S = M + "/Panel_Music/Panel_Score_Music";
        // The flow is: Next, wait for the finish video, play until the evaluation shows, and count
        // its lit stars. Then Sure, wait until the listen button is enabled, and count the Image
        // components under the score panel's stars. Finally Finish and count the finish panel's
        // lit stars.
        Do("call " + V + "/Btn_Next MusicVideoManager.ClickToNext");
        Until(() => Video(V).EndsWith("/music_finish.mp4"));
        PlayAlong(() => Shown(M + "/Panel_Evaluate"), half);
        Assert.True(Manager._instance.Score_Pitch > 0);
        Assert.DoesNotContain("Tx_Pitch \"0%\"", Show(M + "/Panel_Evaluate"));
        Frames(1.6f);
        int evaluation = Lit(M + "/Panel_Evaluate/Panel_Star");
        Do("call " + M + "/Panel_Evaluate/Btn_Sure UIPanelEvaluate.ClickToSure");
        Until(() => !Show(S + "/Btn_ListenMus").Contains("disabled"));
        // Every Image under Panel_Star is counted, so this count equals the number of stars the
        // score panel created.
        int score = Commands.Find(S + "/Panel_Star").GetComponentsInChildren<UnityEngine.UI.Image>().Length;
        Do("call " + S + "/Btn_Finish UIPanelScore_HwMusic.ClickToBtn_Finish");
        Frames(1.6f);
        return new[] { evaluation, score, Lit(S + "/Panel_Finish/Panel_Star") };
    }

    /// <summary>
    /// Counts "{xingxing}" by splitting on it. For example, "Star1 {xingxing} Star2 {xingxing}
    /// Star3 {toumingxingxing}" splits into three pieces and gives 2, because "{toumingxingxing}"
    /// does not contain the braced word.
    /// </summary>
    int Lit(string stars) { return Show(stars).Split(new[] { "{xingxing}" }, System.StringSplitOptions.None).Length - 1; }

    void Open(string part, string video)
    {
        // Waits for the part's tile to show, opens it, then waits until the sheet video is the
        // expected file.
        Until(() => Shown(H + "/Hw_" + part));
        Do("call " + H + "/Hw_" + part + " HomeworkManager.ClickToBtn_" + part);
        Until(() => Video(V).EndsWith(video));
    }

    [Fact]
    public void MusicIsPlayedWellThenWorseAndUploadedThenWellAgainReplayedAndUploaded()
    {
        const string S = M + "/Panel_Music/Panel_Score_Music";
        Open("Music", "/music_demo.mp4");
        Assert.Equal(new[] { 3, 3, 3 }, PlayMusic(false));
        // Closing the finish panel and returning goes back to the music video without uploading
        // anything.
        Do("call " + S + "/Panel_Finish/Btn_Close UIPanelFinish_HwMusic.ClickToBtn_Close");
        Do("call " + S + "/Btn_Return UIPanelScore_HwMusic.ClickToBtn_Return");
        // every other key wrong, uploaded: the upload hides the score panel and the music panel
        Assert.Equal(new[] { 2, 2, 2 }, PlayMusic(true));
        // Finish on the finish panel uploads the half-wrong play, and the music panel closes once
        // that is done.
        Do("call " + S + "/Panel_Finish/Btn_Finish UIPanelFinish_HwMusic.ClickToBtn_Finish");
        Until(() => Stored("results").Length == 1 && !Shown(M + "/Panel_Music"));
        string worse = Stored("results")[0]["score"].ToString();
        Open("Music", "/music_demo.mp4");
        Assert.Equal(new[] { 3, 3, 3 }, PlayMusic(false));
        int before;
        lock (AndroidJavaObject.sent) before = AndroidJavaObject.sent.Count;
        Do("call " + S + "/Btn_Replay UIPanelScore_HwMusic.ClickToBtn_Replay");
        // Takes the four-byte frames with 159 as their second byte, the same shape as the first
        // frame a screen key sends in UsbPianoTests, and reads the note from byte 2.
        System.Func<int[]> replayed = () => { lock (AndroidJavaObject.sent) return AndroidJavaObject.sent.Skip(before).Where(b => b.Length == 4 && b[1] == 159).Select(b => (int)b[2]).ToArray(); };
        Until(() => replayed().Length == 5);
        // A replay sends the five notes 60, 62, 64, 65 and 67.
        Assert.Equal(new[] { 60, 62, 64, 65, 67 }, replayed());
        Do("call " + S + "/Btn_ListenMus UIPanelScore_HwMusic.ClickToBtn_ListenMus");
        Assert.True(Commands.Find(S + "/Btn_ListenMus").GetComponent<AudioSource>().isPlaying);
        Do("call " + S + "/Panel_Finish/Btn_Finish UIPanelFinish_HwMusic.ClickToBtn_Finish");
        // The wait ends when the score differs from the half-wrong one. Single then shows the new
        // score replaced the old row instead of adding a second.
        Until(() => Stored("results")[0]["score"].ToString() != worse);
        JsonData result = Stored("results")[0];
        Assert.Single(Stored("results"));
        Assert.Equal("142", result["part_id"].ToString());
        // The uploaded score is the one held in UIPanelScore_HwMusic.Score.
        Assert.Equal(UIPanelScore_HwMusic.Score.ToString(), result["score"].ToString());
        Assert.StartsWith("39|1500|", result["play_record"].ToString());
        Until(() => !Shown(M + "/Panel_Music"));
    }

    /// <summary>
    /// Takes the text after label up to the first '%'. For example, label Tx_Rhythm " in text
    /// containing Tx_Rhythm "80%" gives "80".
    /// </summary>
    static string Percent(string shown, string label) { return shown.Split(new[] { label }, System.StringSplitOptions.None)[1].Split('%')[0]; }

    [Fact]
    public void RhythmWithHalfTheKeysWrongScoresHalfOpensTheMusicAndPlayedWellAgainShowsOnePercentEverywhere()
    {
        string S = M + "/Panel_Rhythm/Panel_Score_Rhythm";
        Open("Rhythm", "/rhythm_demo.mp4");
        Assert.EndsWith("/rhythm_finish.mp4", RhythmManager.path_FinishPlayOgg);
        Assert.True(Shown(H + "/Hw_Music/Panel_Lock"));
        // The first pass plays half wrong and expects two stars. The second plays well and expects
        // three, and it lights the second star on the homework tile.
        for (int i = 0; i < 2; i++)
        {
            if (i > 0) Open("Rhythm", "/rhythm_demo.mp4");
            Do("call " + V + "/Btn_Next MusicVideoManager.ClickToNext");
            PlayAlong(() => Shown(M + "/Panel_Evaluate"), i == 0);
            string evaluation = Show(M + "/Panel_Evaluate");
            Assert.Contains(i == 0 ? "text_Evaluate \"哇！获得了2颗星" : "text_Evaluate \"哇！获得了3颗星", evaluation);
            Do("call " + M + "/Panel_Evaluate/Btn_Sure UIPanelEvaluate.ClickToSure");
            Until(() => !Show(S + "/Btn_ListenMus").Contains("disabled"));
            Assert.Equal(i == 0 ? 2 : 3, Commands.Find(S + "/Panel_Star").GetComponentsInChildren<UnityEngine.UI.Image>().Length);
            // the evaluation and the score panel weigh the same per-bar scores alike
            if (i > 0) Assert.Equal(new[] { Percent(Show(S), "节奏 "), Percent(Show(S), "时值 ") }, new[] { Percent(evaluation, "Tx_Rhythm \""), Percent(evaluation, "Tx_Timer \"") });
            Do("call " + S + "/Btn_Finish UIPanelScore_HwMusic.ClickToBtn_Finish");
            Do("call " + S + "/Panel_Finish/Btn_Finish UIPanelFinish_HwMusic.ClickToBtn_Finish");
            Until(() => Stored("results").Length == 1 && Show(H + "/Hw_Rhythm/Panel_Star/Star" + (i + 1)).Contains("{xingxing}"));
        }
        Assert.Equal("141", Stored("results")[0]["part_id"].ToString());
        // After both passes there is still one result row, holding the second pass's 100.
        Assert.Equal("100", Stored("results")[0]["score"].ToString());
        // A finished rhythm part unlocks the music part.
        Assert.False(Shown(H + "/Hw_Music/Panel_Lock"));
    }

    /// <summary>
    /// A null file name is returned as "", so EndsWith inside Until does not throw before a video
    /// is set.
    /// </summary>
    static string Video(string panel) { return Commands.Find(panel + "/Panel_Play_Sheet").GetComponent<MediaPlayerCtrl>().m_strFileName ?? ""; }
}
