/*
 * Tests for the song browser, the practice screen, the theory quiz and the demo video controls,
 * each starting from the home page. The tests check which MIDI sheet is loaded through
 * MidiFile.totalpulses, and read lit piano keys from the messages recorded after a snapshot of
 * AndroidJavaObject.sent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SongBrowserTests : HomeTest
{
    /// <summary>
    /// This P hides the inherited login path, so every P below means the song page.
    /// </summary>
    const string P = "Canvas/Panel_LikePlay";

    [Fact]
    public void RowsPagesSearchAndAPracticeScreen()
    {
        Do("call Canvas/Panel_HomePage/Btn_LikePlay HomePageManager.OnBtn_LikePlayClick");
        // The built-in rows are there as soon as the page opens, with no wait.
        string rows = Show(P + "/VerticalLayout");
        foreach (string song in new[] { "小星星", "两只老虎", "致爱丽丝", "土耳其进行曲" }) Assert.Contains("songName \"" + song + "\"", rows);
        Assert.Contains("authorName \"贝多芬\"", Show(P + "/VerticalLayout/Obj_rec/欢乐颂"));
        // the page asks the song server and shows its rows, once each, on every visit
        for (int visit = 0; visit < 3; visit++)
        {
            Do("click " + P + "/Tabs/worldSong");
            Until(() => Show(P + "/WorldSong").Contains("songImage {song2}"));
            Frames(0.3f);
            // Exactly two rows on every visit: coming back to the tab must not add the server's
            // rows again.
            Assert.Equal(2, Commands.Find(P + "/WorldSong").GetComponentsInChildren<songItem>().Length);
            Assert.Contains("authorName \"莫扎特\"", Show(P + "/WorldSong"));
            Do("click " + P + "/Tabs/boutique");
        }
        // a server row opens its own sheet
        Do("click " + P + "/Tabs/worldSong");
        Until(() => Show(P + "/WorldSong").Contains("songImage {song2}"));
        // Server rows sit under a page container, WorldSong_Page1.
        Do("call " + P + "/WorldSong/VerticalLayout/WorldSong_Page1/土耳其进行曲 songItem.ClickToPlay");
        Frames(1);
        // The opened sheet has 2880 pulses, which tells it apart from the built-in sheets.
        Assert.Equal(2880, MidiFile.totalpulses);
        Do("call Canvas/Panel_Playing(Clone)/Btn_back UIPanelPlaying.ClickToBack");
        foreach (string more in new[] { "rec", "hot" })
        {
            // The method name is built from the loop value, for example
            // LikePlayPanel.OnBtn_recMore.
            Do("call " + P + "/Btn_" + more + "More LikePlayPanel.On" + "Btn_" + more + "More");
            string page = "Canvas/Panel_" + more + "More";
            Until(() => Show(page + "/VerticalLayout").Contains("authorImage {author2}"));
            Assert.Contains("songImage {song1}", Show(page + "/VerticalLayout"));
            Assert.Equal(2, Commands.Find(page + "/VerticalLayout").GetComponentsInChildren<songItem>().Length);
            Do("call " + page + "/VerticalLayout/粉刷匠 songItem.ClickToPlay");
            Frames(1);
            // Both pages' 粉刷匠 rows open the same 3840-pulse sheet.
            Assert.Equal(3840, MidiFile.totalpulses);
            Do("call Canvas/Panel_Playing(Clone)/Btn_back UIPanelPlaying.ClickToBack");
            Do("call " + page + "/back_Btn UIPanelMore.OnClickToBack");
        }
        // The first search runs with the field still unfilled; the field is only filled by the
        // next line.
        Do("call " + P + "/Btn_Search search.Btn_Search");
        Do("type " + P + "/IF_Search 两只老虎和欢乐颂");
        Do("call " + P + "/Btn_Search search.Btn_Search");
        // A query naming two songs keeps both of their rows.
        Assert.Equal(2, Commands.Find(P + "/VerticalLayout").GetComponentsInChildren<songItem>().Length);
        Do("type " + P + "/IF_Search 欢乐颂");
        Do("call " + P + "/Btn_Search search.Btn_Search");
        Assert.Single(Commands.Find(P + "/VerticalLayout").GetComponentsInChildren<songItem>());
        Do("call " + P + "/VerticalLayout/Obj_rec/欢乐颂 songItem.ClickToPlay");
        // Playing from a search result opens the practice screen on its start panel.
        Assert.True(Shown("Canvas/Panel_Playing(Clone)/Panel_Start"));
    }
}

public class PracticeTests : HomeTest
{
    const string Q = "Canvas/Panel_Playing(Clone)";

    [Fact]
    public void StartSettingsAndExitWithConfirm()
    {
        Do("call Canvas/Panel_HomePage/Btn_LikePlay HomePageManager.OnBtn_LikePlayClick");
        Do("call Canvas/Panel_LikePlay/VerticalLayout/Obj_rec/小星星 songItem.ClickToPlay");
        Frames(1);
        // each song's sheet (MIDI text) comes from the streaming assets, under its name
        Assert.Equal(3840, MidiFile.totalpulses);
        Do("call " + Q + "/Btn_back UIPanelPlaying.ClickToBack");
        Frames(0.1f);
        Do("call Canvas/Panel_LikePlay/VerticalLayout/Obj_hot/致爱丽丝 songItem.ClickToPlay");
        Frames(1);
        Assert.Equal(4800, MidiFile.totalpulses);
        int before;
        // The snapshot makes LitKeys count only keys lit after Start.
        lock (AndroidJavaObject.sent) before = AndroidJavaObject.sent.Count;
        Do("call " + Q + "/Panel_Start/Btn_Start UIPanelPlaying.ClickToStart");
        Assert.Contains("Text \"Stop\"", Show(Q + "/Panel_Start/Btn_Start"));
        // the sheet plays: its keys light on the USB piano until Stop
        Until(() => LitKeys(before).Length >= 2);
        // The first two keys lit are 76 then 75, the first notes of the sheet.
        Assert.Equal(new[] { 76, 75 }, LitKeys(before).Take(2));
        Do("call " + Q + "/Panel_Start/Btn_Start UIPanelPlaying.ClickToStart");
        int played = LitKeys(before).Length;
        Frames(1);
        // The second press stops play: no more keys light during the next second.
        Assert.Equal(played, LitKeys(before).Length);
        Do("call " + Q + "/Panel_Start/Btn_Start UIPanelPlaying.ClickToStart");
        Assert.Equal(GameData.MIDIPlayState.PLAYING, GameData.MIDIplayState);
        Do("call " + Q + "/settingUI/Btn_Set SettingUI.ClickToSeting");
        // The settings panel slides in to x = 300.
        Assert.Equal(300, Commands.Find(Q + "/settingUI").transform.localPosition.x);
        Do("call " + Q + "/settingUI/Btn_Accompany SettingUI.ClickToAccompany");
        Assert.Contains("Text \"开\"", Show(Q + "/settingUI/Btn_Accompany"));
        Do("call " + Q + "/Btn_back UIPanelPlaying.ClickToBack");
        Assert.True(Shown(Q + "/Panel_Exit"));
        // Backing out while playing pauses play and asks to confirm.
        Assert.Equal(GameData.MIDIPlayState.PAUSE, GameData.MIDIplayState);
        Do("call " + Q + "/Panel_Exit/Btn_Cancel UIPanelPlaying.ClickToCancel");
        Assert.False(Shown(Q + "/Panel_Exit"));
        Do("call " + Q + "/Btn_back UIPanelPlaying.ClickToBack");
        Do("call " + Q + "/Panel_Exit/Btn_Sure UIPanelPlaying.ClickToSure");
        Frames(0.1f);
        // Confirming removes the practice screen.
        Assert.False(Shown(Q));
    }
}

public class TheoryQuizTests : HomeTest
{
    const string Z = "Canvas/Panel_TheoryQuiz";
    /// <summary>
    /// Question panel path inside the quiz.
    /// </summary>
    const string Q = Z + "/Panel_Question";

    [Fact]
    public void QuestionsFromTheBundledFileAreMarkedAndMissedOnesReviewed()
    {
        Do("call Canvas/Panel_HomePage/Btn_MusicClass HomePageManager.OnBtn_MusicClassClick");
        Do("click Canvas/Panel_MusicClass/Panel_MusHomePage/Btn_TheoryQuiz");
        Frames(0.2f);
        Assert.Equal("http://video.lessons.example/theory/intro.mp4", Commands.Find(Z + "/Panel_Play/playImage").GetComponent<MediaPlayerCtrl>().m_strFileName);
        // Opening the quiz starts its intro video.
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Commands.Find(Z + "/Panel_Play/playImage").GetComponent<MediaPlayerCtrl>().GetCurrentState());
        Do("call " + Z + "/Panel_Play/btn_Sound MediaPlay.Onbtn_SoundClick");
        Do("drag " + Z + "/Panel_Play/slider_Volume -50 0");
        // The volume slider is 100 wide and starts at full, so a 50 drag to the left gives 0.5.
        Assert.Equal(0.5f, Commands.Find(Z + "/Panel_Play/playImage").GetComponent<MediaPlayerCtrl>().GetVolume(), 3);
        Do("click " + Z + "/Btn_Question");
        Assert.Contains("“Do”在键盘上是哪个键？", Show(Q + "/questionText"));
        Do("click " + Q + "/AnswerPanel01/B/Toggle");
        Assert.Equal(Color.red, Commands.Find(Q + "/AnswerPanel01/B/Image/Text").GetComponent<Text>().color);
        // A wrong pick turns red and the right answer turns green.
        Assert.Equal(Color.green, Commands.Find(Q + "/AnswerPanel01/A/Image/Text").GetComponent<Text>().color);
        Do("call " + Q + "/Btn_Next UIQuestionPanel.ClickToNext");
        Assert.True(Shown(Q + "/AnswerPanel02"));
        Do("click " + Q + "/AnswerPanel02/A/Toggle");
        Do("click " + Q + "/AnswerPanel02/C/Toggle");
        // Question 2 is multiple choice; once both picks are made, the explanation shows.
        Assert.Contains("唱名是", Show(Q + "/answerEx"));
        Do("call " + Q + "/Btn_Next UIQuestionPanel.ClickToNext");
        Until(() => Show(Q + "/ImagePanel").Contains("Img_1 {quarter}"));
        Do("click " + Q + "/AnswerPanel01/B/Toggle");
        Do("call " + Q + "/Btn_Next UIQuestionPanel.ClickToNext");
        // The failure message includes the dump and the score.
        Assert.True(Show(Q + "/EvaluatePanel").Contains("弹的不错"), Show(Q + "/EvaluatePanel") + UIQuestionPanel.Score);
        Do("click " + Z + "/Btn_Misstake");
        UIMissQuestionItem[] missed = Commands.Find(Z + "/Panel_Miss").GetComponentsInChildren<UIMissQuestionItem>();
        // Two of the three first-try answers were counted as wrong.
        Assert.Equal(2, missed.Length);
        // Missed rows keep the red and green marks of the first try.
        Assert.Equal(Color.red, missed[0].transform.Find("AnswerPanel01/B/Image/Text").GetComponent<Text>().color);
        Assert.Equal(Color.green, missed[0].transform.Find("AnswerPanel01/A/Image/Text").GetComponent<Text>().color);
        // shown again: the same two rows
        Commands.Find(Z + "/Panel_Miss").SetActive(false);
        Do("click " + Z + "/Btn_Misstake");
        Assert.Equal(2, Commands.Find(Z + "/Panel_Miss").GetComponentsInChildren<UIMissQuestionItem>().Length);
        // a second try, all right, from question 1
        Assert.Contains("1 / 3", Show(Q + "/questionNum"));
        // One list of picks per question, in order; all are right, so the result is the top
        // rating.
        foreach (string[] picks in new[] { new[] { "01/A" }, new[] { "02/A", "02/C" }, new[] { "01/B" } })
        {
            foreach (string pick in picks) Do("click " + Q + "/AnswerPanel" + pick + "/Toggle");
            Do("call " + Q + "/Btn_Next UIQuestionPanel.ClickToNext");
        }
        Assert.Contains("弹的完美", Show(Q + "/EvaluatePanel"));
        Do("call " + Q + "/EvaluatePanel/Btn_Next UIEvaluate.ClickToNext");
        // The result panel's Next opens rhythm practice on the practice screen.
        Assert.True(Shown("Canvas/Panel_Playing(Clone)/Panel_Rhythm"));
        // no song chosen: the rhythm practice loads the streaming assets' unnamed sheet
        Frames(1);
        // That unnamed sheet has 1440 pulses.
        Assert.Equal(1440, MidiFile.totalpulses);
    }
}

public class VideoControlTests : HomeTest
{
    const string D = "Canvas/Panel_DemoClass/panel_PlayDemo";

    [Fact]
    public void PauseVolumeSeekAndTime()
    {
        Do("call Canvas/Panel_HomePage/Btn_DemoClass HomePageManager.OnBtn_DemoClassClick");
        // The level rows must exist before the first one is clicked.
        Until(() => Commands.Find("Canvas/Panel_DemoClass/panel_Select/Content_Level1").transform.childCount > 0);
        Do("call Canvas/Panel_DemoClass/panel_Select/Content_Level1/#0 DemoClassManager.OnItemClick");
        MediaPlayerCtrl video = Commands.Find(D + "/playImage").GetComponent<MediaPlayerCtrl>();
        Until(() => Show(D).Contains("text_CRTime \"00:00:01\""));
        // the slider follows the play position
        Assert.InRange(Commands.Find(D + "/slider_Time").GetComponent<Slider>().value, 0.01f, 0.05f);
        Do("call " + D + "/btn_Play PanelVideoPlay.OnPlayClick");
        Frames(0.2f);
        // When paused, the button shows the {ZanTing} sprite; when playing, {BoFang}.
        Assert.Contains("btn_Play {ZanTing}", Show(D));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, video.GetCurrentState());
        Do("call " + D + "/btn_Play PanelVideoPlay.OnPlayClick");
        Assert.Contains("btn_Play {BoFang}", Show(D));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, video.GetCurrentState());
        // the slider is 100 wide: half its width seeks half the video
        Do("drag " + D + "/slider_Time 50 0");
        // Seek position is in milliseconds: half the slider lands between 30 and 33.5 s.
        Assert.InRange(video.GetSeekPosition(), 30000, 33500);
        Assert.Contains("text_CRTime \"00:00:3", Show(D));
        Do("call " + D + "/btn_Sound PanelVideoPlay.Onbtn_SoundClick");
        Do("drag " + D + "/slider_Volume -75 0");
        // A 75 drag to the left on the 100-wide volume slider leaves 0.25.
        Assert.Equal(0.25f, video.GetVolume(), 3);
    }
}
