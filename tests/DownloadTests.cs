/*
 * Drives the settings download page. It opens the page from the home page's settings button and
 * the Tg_DownLoad tab, then waits until the list shows the course "欢乐弹". Lesson files land in
 * persistentDataPath under the lesson id. The tests download lesson 1, compare a file byte for
 * byte with the copy in the test output folder, and rebuild the scene to see the state survive.
 * They also check that deleting the lesson or leaving mid-download with Exit removes its folder,
 * and that lesson 2 only shows a no-resources tip.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DownloadTests : HomeTest
{
    const string S = "Canvas/Panel_Setting";
    const string C = S + "/Panel_DownLoad/Content";

    void OpenDownloads()
    {
        Do("call Canvas/Panel_HomePage/Btn_Setting HomePageManager.OnBtn_SettingClick");
        Do("click " + S + "/Toggles/Tg_DownLoad");
        Until(() => Show(C).Contains("Name \"欢乐弹\""));
    }

    static string Lesson(string id) { return Path.Combine(Application.persistentDataPath, id); }

    [Fact]
    public void DownloadsTheCourseTreeAndShowsItDownloadedAfterARestart()
    {
        OpenDownloads();
        Do("call " + C + "/#1/Btn_Download DownLoadManager.ClickToDownLoad");
        // The wait ends only when the delete button shows and the file count matches, so the
        // download has finished.
        Until(() => Shown(C + "/#1/Btn_Del") && LessonFiles("1") == Lesson1Files);
        string files = Path.Combine(AppContextDir(), "files/video.lessons.example/lesson1/");
        Assert.Equal(File.ReadAllBytes(files + "finish2_MIDI.txt"), File.ReadAllBytes(Lesson("1") + "/12,101/12,125,5/finish2_MIDI.txt"));
        Assert.True(File.Exists(Lesson("1") + "/11,100/sing.mp4"));
        Assert.True(File.Exists(Lesson("1") + "/12,101/12,125,5/finish2.png"));
        Assert.True(File.Exists(Lesson("1") + "/14,107/14,142,110/142,1422,2/music_MIDI.txt"));
        // Rebuilding the scene and logging in again keeps the data folder, as a restart of the app
        // would.
        Scene.Build();
        LogIn("13800000001", "123456");
        OpenDownloads();
        Assert.Contains("Img_Bg {Bg_DownLoadFinsh}", Show(C + "/#1"));
        Do("call " + C + "/#1/Btn_Del CourseItem.ClickToDel");
        Assert.False(Directory.Exists(Lesson("1")));
        Assert.True(Shown(C + "/#1/Btn_Download"));
    }

    [Fact]
    public void LeavingDuringADownloadAsksAndExitStopsIt()
    {
        OpenDownloads();
        Do("call " + C + "/#1/Btn_Download DownLoadManager.ClickToDownLoad");
        // The wait is only for the folder to appear, so Back is pressed while the download is
        // still running.
        Until(() => Directory.Exists(Lesson("1")));
        Do("call " + S + "/Btn_Back UISetting.ClickToBtn_Back");
        Assert.True(Shown(S + "/Panel_Tips"));
        Assert.True(Shown(S));
        Do("call " + S + "/Panel_Tips/Btn_Exit TipsManager.ClickToBtn_Exit");
        Assert.False(Shown(S));
        Assert.True(Shown("Canvas/Panel_HomePage"));
        Assert.False(Directory.Exists(Lesson("1")));
    }

    [Fact]
    public void LessonWithoutNodesSaysItHasNoResourcesAndBackStillLeaves()
    {
        OpenDownloads();
        Do("call " + C + "/#2/Btn_Download DownLoadManager.ClickToDownLoad");
        Until(() => Shown(C + "/#2/Tx_Tips"));
        Assert.Contains("此课程暂无资源", Show(C + "/#2/Tx_Tips"));
        Assert.False(Shown(C + "/#2/Btn_Download"));
        Assert.False(Shown(C + "/#2/Btn_Stop"));
        Do("call " + S + "/Btn_Back UISetting.ClickToBtn_Back");
        Assert.False(Shown(S));
        Assert.True(Shown("Canvas/Panel_HomePage"));
    }

    /// <summary>
    /// The test output folder, which holds the files the server serves.
    /// </summary>
    static string AppContextDir() { return System.AppDomain.CurrentDomain.BaseDirectory; }
}
