/*
 * xUnit tests that start logged in on the home page and drive the greeting, demo class, profile,
 * messages, grades and settings screens. Tests send UI commands through Do, each a verb ("call",
 * "click", "drag", "type") followed by a scene path, then check the text dump from Show,
 * visibility from Shown, PlayerPrefs and the seeded Server.Store. The dump checks rely on its
 * format: text appears as Name "value", sprites in braces, input values in brackets and flags in
 * parentheses. Server.Store is shared with the running server, so edits to it are made under a
 * lock. Static state a test changes, such as GameData.isPianoLink or Application.version, is set
 * back before the test returns.
 */
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class HomePageTests : HomeTest
{
    const string H = "Canvas/Panel_HomePage";

    [Fact]
    public void GreetingComesFromTheServerAndExitClosesTheClassSocket()
    {
        // The tip starts out as an empty quoted string, so this condition holds only once a
        // greeting has been filled in.
        Until(() => Show(H + "/Tx_Tips").Trim() != "Tx_Tips \"\"");
        string greeting = Show(H + "/Tx_Tips");
        // Splitting on quotes leaves the text at index 1: Tx_Tips "abc" splits into [Tx_Tips ,
        // abc, ], giving abc. That text must then appear as a substring of the "|"-joined list of
        // server greetings.
        Assert.Contains(greeting.Split('"')[1], AllGreetings());
        // After the first login the greeting stamp from the seeded server data is cached in
        // PlayerPrefs, together with the greetings themselves under "Common".
        Assert.Equal("1765700000", PlayerPrefs.GetString("timesTamp"));
        // The cache is a flat JSON array whose entries carry a "content" field, not the server's
        // nested per-type layout.
        Assert.Equal("今天也要好好练琴哦", JsonMapper.ToObject(PlayerPrefs.GetString("Common"))[0]["content"].ToString());
        Do("call " + H + "/Btn_AboutMe HomePageManager.OnBtn_AboutMeClick");
        Assert.True(Shown("Canvas/Panel_AboutMe"));
        Do("call " + H + "/Btn_Exit HomePageManager.OnBtn_ExitClick");
        Do("call " + H + "/panel_Exit/Btn_Sure HomePageManager.OnBtn_Sure");
        // P is the login page path inherited from AccountTest, so confirming exit returns to the
        // phone entry panel.
        Assert.True(Shown(P + "/Panel_Tel"));
        Assert.False(Shown(H));
        // Send on the closed student socket throws ObjectDisposedException, which shows that
        // exiting closed it and did not just hide the page.
        Assert.Throws<System.ObjectDisposedException>(() => StudentClient.client.Send(new byte[1], 1, "127.0.0.2", 8001));
    }

    /// <summary>
    /// Joins every greeting content of every greeting type, each followed by "|". Two greetings "a"
    /// and "b" give "a|b|"; an empty store gives "".
    /// </summary>
    string AllGreetings()
    {
        string all = "";
        foreach (JsonData type in Server.Store["greetings"]) foreach (JsonData g in type["greetings"]) all += g["content"] + "|";
        return all;
    }

    [Fact]
    public void NewStampRefreshesTheCachedGreetings()
    {
        // The constructor's login caches the greetings; the test waits for that cache before
        // changing the server so the later checks compare against a filled cache.
        Until(() => PlayerPrefs.GetString("Common") != "");
        JsonData greetings;
        // The server reads Server.Store concurrently, so all three edits are made under its lock
        // and it never sees a half-changed store.
        lock (Server.Store)
        {
            // This stamp is newer than the seeded 1765700000, so the next login should ask for
            // greetings again.
            Server.Store["greetingsStamp"] = "1765800000";
            // The greetings are kept here so they can be put back after the removal below, with
            // the changed first content.
            greetings = Server.Store["greetings"];
            // A new first greeting lets the final condition tell the refreshed cache apart from
            // the old one.
            greetings[0]["greetings"][0]["content"] = "新的问候";
            ((System.Collections.IDictionary)Server.Store).Remove("greetings");
        }
        // the new greetings fail to arrive: the new stamp is not stored, so the next launch fetches again
        Scene.Build();
        // Scene.Build on the line above rebuilds the app, so logging in again replays the
        // launch-time greeting check.
        LogIn("13800000001", "123456");
        Frames(1);
        // With the greetings missing, the stamp must not be saved; otherwise the next launch would
        // treat the stale cache as current.
        Assert.NotEqual("1765800000", PlayerPrefs.GetString("timesTamp"));
        lock (Server.Store) Server.Store["greetings"] = greetings;
        Scene.Build();
        LogIn("13800000001", "123456");
        // "Common" is checked as non-empty before it is parsed, so the condition does not try to
        // parse an empty cache while the refresh is still under way.
        Until(() => PlayerPrefs.GetString("timesTamp") == "1765800000" && PlayerPrefs.GetString("Common") != "" && JsonMapper.ToObject(PlayerPrefs.GetString("Common"))[0]["content"].ToString() == "新的问候");
    }
}

public class DemoClassTests : HomeTest
{
    const string D = "Canvas/Panel_DemoClass";

    [Fact]
    public void LevelsFillAndARowPlaysItsVideo()
    {
        Do("call Canvas/Panel_HomePage/Btn_DemoClass HomePageManager.OnBtn_DemoClassClick");
        // Level 4 filling means the level lists have arrived; Level 1's rows then get their
        // images, with {demo2} being one row's sprite.
        Until(() => Show(D + "/panel_Select/Content_Level4").Contains("欢乐颂"));
        Until(() => Show(D + "/panel_Select/Content_Level1").Contains("{demo2}"));
        string level1 = Show(D + "/panel_Select/Content_Level1");
        // Level 1 holds rows with both 12 likes and 0 likes, so a zero count is shown rather than
        // hidden.
        Assert.Contains("txt_LikeNum \"12\"", level1);
        Assert.Contains("txt_LikeNum \"0\"", level1);
        // #0 addresses the first child of the Level 2 list.
        Do("call " + D + "/panel_Select/Content_Level2/#0 DemoClassManager.OnItemClick");
        Frames(0.7f);
        MediaPlayerCtrl video = Commands.Find(D + "/panel_PlayDemo/playImage").GetComponent<MediaPlayerCtrl>();
        // The chosen row's video URL is loaded into the player on panel_PlayDemo.
        Assert.Equal("http://video.lessons.example/demo/quarter.mp4", video.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, video.GetCurrentState());
        Do("call " + D + "/panel_PlayDemo/Btn_TeacherInfo DemoClassManager.GetTeacherInfo");
        Until(() => Show(D + "/teacherInfoPanel").Contains("毕业于师范大学,音乐教研组长"));
        Do("call " + D + "/panel_PlayDemo/Btn_PlayBack DemoClassManager.Onbtn_PlayBackClick");
        // Going back unloads the video (NOT_READY), not just pauses it, and the selection panel
        // returns.
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, video.GetCurrentState());
        Assert.True(Shown(D + "/panel_Select"));
    }
}

public class AboutMeTests : HomeTest
{
    const string A = "Canvas/Panel_AboutMe";

    [Fact]
    public void ProfileListsAndDeleteKeepTheCounts()
    {
        Do("call Canvas/Panel_HomePage/Btn_AboutMe HomePageManager.OnBtn_AboutMeClick");
        // The avatar sprite arrives last, so once it shows, the rest of the profile is filled.
        Until(() => Show(A + "/personMessage").Contains("Img_Head {avatar1}"));
        string profile = Show(A + "/personMessage");
        Assert.Contains("Name \"小明\"", profile);
        Assert.Contains("Img_gender {boy}", profile);
        // The demo lesson count arrives separately; until it does, the counter has no number.
        Until(() => Show(A + "/panel_Like/text_SongAmount01").Contains("共 5 示范课"));
        Do("click " + A + "/panel_Like/Tabs/Tg_Song");
        // Switching to the song tab swaps the counter to that tab's total, here three courses.
        Assert.Contains("共3节课程", Show(A + "/panel_Like/text_SongAmount01"));
        Do("call " + A + "/panel_Like/Btn_Editor AboutMeManager.OnBtn_LikeEditorClick");
        // Row #2 is the third liked song, the one the check below expects to be gone.
        Do("click " + A + "/panel_Like/panel_Song/SongListContent/#2/toggle_Select");
        Do("call " + A + "/panel_Like/panel_LikeEdiorBtns/Btn_Delete AboutMeManager.OnBtn_LikeDeleteClick");
        Frames(0.3f);
        // The count drops from three to two after the delete, without reopening the page.
        Assert.Contains("共2节课程", Show(A + "/panel_Like/text_SongAmount01"));
        Assert.DoesNotContain("欢乐颂", Show(A + "/panel_Like/panel_Song"));
        Do("click " + A + "/Tabs/Tg_MySong");
        Do("call " + A + "/panel_My/Btn_Editor AboutMeManager.OnBtn_MyEditorClick");
        // one song already chosen, then all of them
        Do("click " + A + "/panel_My/MySongListContent/#1/panel_Toggle/toggle_Select");
        // Select all after one row is already ticked must still select every row, not toggle the
        // ticked one off.
        Do("call " + A + "/panel_My/panel_MyEditorBtns/Btn_SelectAll AboutMeManager.OnBtn_MyBtn_SelectAllClick");
        Frames(0.2f);
        Do("call " + A + "/panel_My/panel_MyEditorBtns/Btn_Delete AboutMeManager.OnBtn_MyDeleteClick");
        Frames(0.3f);
        Assert.Contains("共0节课程", Show(A + "/panel_My/text_SongAmount02"));
        // Deleting all of the student's own songs also brings the profile's works count down to 0.
        Assert.Contains("WorksNum \"0\"", Show(A + "/personMessage"));
        Do("call " + A + "/Btn_ChangePWD AboutMeManager.OnBtn_AboutMeChangePWDClick");
        // The change-password panel is prefilled with the logged-in phone number.
        Assert.Contains("inputField_ID [13800000001]", Show("Canvas/Panel_ChangePWD"));
    }
}

public class AboutMeClassesTests : HomeTest
{
    [Fact]
    public void ClassListFailureHidesItsLoading()
    {
        // With the server stopped, the class list request fails and the loading overlay must not
        // stay up.
        Server.Stop();
        Do("call Canvas/Panel_HomePage/Btn_AboutMe HomePageManager.OnBtn_AboutMeClick");
        Frames(1);
        Assert.False(Shown("Canvas/Panel_AboutMe/panel_Like/panel_Class/Panel_Loading"));
    }
}

public class MessageAndGradeTests : HomeTest
{
    [Fact]
    public void NotificationsListNewestFirstAndClassify()
    {
        Do("call Canvas/Panel_HomePage/Btn_SNS HomePageManager.OnBtn_SNSClick");
        // The three seeded notifications must all be rows under AllMessage before their order is
        // checked.
        Until(() => Commands.Find("Canvas/Panel-Message/AllMessage").transform.childCount == 3);
        string all = Show("Canvas/Panel-Message/AllMessage");
        // The later-indexed title must come after the earlier one in the dump, which fixes the
        // order of the two rows.
        Assert.True(all.IndexOf("期末汇报演出报名开始") < all.IndexOf("本周五下午第二节为钢琴课"));
        // Rows get different icons by kind: the first row shows {flower}, the second {leaf}.
        Assert.Contains("Img {flower}", Show("Canvas/Panel-Message/AllMessage/#0"));
        Assert.Contains("Img {leaf}", Show("Canvas/Panel-Message/AllMessage/#1"));
        Do("call Canvas/Panel-Message/Btn_Classify PanelMessage.ClickToClassify");
        // Classifying puts all three seeded notifications under system messages.
        Assert.Equal(3, Commands.Find("Canvas/Panel-Message/Classified/Panel_SystemMessage").transform.childCount);
    }

    [Fact]
    public void GradesShowStarsByScore()
    {
        Do("call Canvas/Panel_HomePage/Btn_AboutMe HomePageManager.OnBtn_AboutMeClick");
        Do("click Canvas/Panel_AboutMe/Tabs/Tg_MyGrade");
        string c = "Canvas/Panel_AboutMe/panel_Grade/MyGradeContent";
        // Five children: the first is not a grade row, and the other four hold the seeded scores.
        Until(() => Commands.Find(c).transform.childCount == 5);
        // 95, 70, 30 and 0: the bands end at 30 and 70
        for (int i = 1; i < 5; i++)
            Assert.Equal(4 - i, Commands.Find(c + "/#" + i + "/Panel_Star").GetComponentsInChildren<UnityEngine.UI.Image>().Length);
        // Row #2, the score of 70, also shows the teacher's comment.
        Assert.Contains("节奏再稳一些", Show(c + "/#2"));
    }
}

public class EmptyGradesTests : HomeTest
{
    /// <summary>
    /// Logs in as the second seeded student, who has no grades and no avatar.
    /// </summary>
    public EmptyGradesTests() : base("13800000002", "654321") { }

    [Fact]
    public void StudentWithoutGradesOrAvatarGetsEmptyScreens()
    {
        Do("call Canvas/Panel_HomePage/Btn_AboutMe HomePageManager.OnBtn_AboutMeClick");
        // The gender sprite shows the profile has arrived, so the missing avatar is not merely
        // still loading.
        Until(() => Show("Canvas/Panel_AboutMe/personMessage").Contains("Img_gender {girl}"));
        Do("click Canvas/Panel_AboutMe/Tabs/Tg_MyGrade");
        Frames(0.5f);
        // Only the one leading child remains, the same one that comes before the four grade rows
        // for the first student.
        Assert.Equal(1, Commands.Find("Canvas/Panel_AboutMe/panel_Grade/MyGradeContent").transform.childCount);
        Assert.DoesNotContain("Img_Head {", Show("Canvas/Panel_AboutMe/personMessage"));
    }
}

public class SettingTests : HomeTest
{
    const string S = "Canvas/Panel_Setting";

    [Fact]
    public void VersionLinkAndFeedback()
    {
        Do("call Canvas/Panel_HomePage/Btn_Setting HomePageManager.OnBtn_SettingClick");
        // Application.version is "1.0" in tests, older than the server's, so the update prompt
        // shows.
        Until(() => Show(S + "/Panel_Version").Contains("有新的版本需要更新"));
        Do("call " + S + "/Panel_Version/Btn_Update UpdateVersion.OnClickUpdata");
        // The update button opens the server's package URL, which is recorded in
        // Application.openedUrls.
        Assert.Contains("http://video.lessons.example/app/student-1.1.apk", Application.openedUrls);
        Do("click " + S + "/Toggles/Tg_Link");
        Assert.Contains("请使用数据线进行连接", Show(S + "/Panel_Link"));
        // Refresh reads GameData.isPianoLink again, and the flag is cleared right after so later
        // tests see no piano.
        GameData.isPianoLink = true;
        Do("call " + S + "/Panel_Link/Btn_Refresh UIPanelLink.ClickToRefresh");
        Assert.Contains("钢琴与pad连接正常", Show(S + "/Panel_Link"));
        GameData.isPianoLink = false;
        Do("click " + S + "/Toggles/Tg_FeedBack");
        Do("type " + S + "/Panel_FeedBack/Inp_Text 很好听");
        // The counter shows typed characters over the 400 limit: three characters give "3/400".
        Assert.Contains("textCount \"3/400\"", Show(S + "/Panel_FeedBack"));
        Do("call " + S + "/Panel_FeedBack/Btn_Submit FeedBackManager.Submit");
        Assert.True(Shown(S + "/Panel_FeedBack/Panel_Tips"));
        Do("call " + S + "/Btn_Back UISetting.ClickToBtn_Back");
        Assert.False(Shown(S));
    }

    [Fact]
    public void CurrentVersionGraysTheUpdateButton()
    {
        // Setting the version equal to the server's latest makes the button greyed and disabled;
        // the finally block restores "1.0" for other tests because the value is shared.
        Application.version = "1.1";
        try
        {
            Do("call Canvas/Panel_HomePage/Btn_Setting HomePageManager.OnBtn_SettingClick");
            Until(() => Show(S + "/Panel_Version").Contains("版本编号：v1.1"));
            Assert.Contains("Btn_Update {huiseanniu} (disabled)", Show(S + "/Panel_Version"));
        }
        finally { Application.version = "1.0"; }
    }
}
