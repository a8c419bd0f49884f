/*
 * Tests for the welcome slides, phone login, registration and password reset, plus the base
 * classes the other test files build on. AccountTest seeds PlayerPrefs so the welcome slides are
 * skipped, and provides phone, password and lesson download helpers; HomeTest logs in within its
 * constructor, so its tests start on the home page. Flows that depend on a text code read the real
 * one with SentCode after first trying the wrong code 000000.
 */
using UnityEngine;
using Xunit;

public class WelcomeTests : AppTest
{
    const string Pager = "Canvas/Panel_Hello/Scroll";

    [Fact]
    public void FirstRunPagesTheSlidesAndTheLastButtonOpensLogin()
    {
        // With no PlayerPrefs seeded, the welcome page shows its slides.
        Assert.Contains("Item(Clone) {3}", Show("Canvas/Panel_Hello"));
        // A drag of 400 to the left pages forward, and the matching dot toggle turns on.
        Do("drag " + Pager + " -400 0");
        Frames(0.5f);
        Assert.Contains("prefabToggle(Clone) (on)", Show("Canvas/Panel_Hello/Toggles/#2"));
        // The button on the last slide, #3, goes straight to login.
        Do("call " + Pager + "/Content/#3/btn HelloPage.ClickToTiYan");
        Assert.True(Shown("Canvas/Panel_Login/Panel_Tel"));
        Assert.False(Shown("Canvas/Panel_Hello"));
        // Key "1" is set to "NotFrist" so later launches skip the slides.
        Assert.Equal("NotFrist", PlayerPrefs.GetString("1"));
    }
}

public class LaterRunTests : AppTest
{
    /// <summary>
    /// The string seeds PlayerPrefs as key=value lines; this one marks the first run as done.
    /// </summary>
    public LaterRunTests() : base("1=NotFrist\n") { }

    [Fact]
    public void LaterRunOpensLoginDirectly()
    {
        Assert.False(Shown("Canvas/Panel_Hello"));
        Assert.True(Shown("Canvas/Panel_Login/Panel_Tel"));
    }
}

public abstract class AccountTest : AppTest
{
    protected const string P = "Canvas/Panel_Login";

    /// <summary>
    /// By default account tests start past the welcome slides, on the phone entry panel.
    /// </summary>
    protected AccountTest() : base("1=NotFrist\n") { }
    protected AccountTest(string playerPrefs) : base(playerPrefs) { }

    /// <summary>
    /// Types the phone and presses Next; whether the password or register panel follows depends on
    /// the server's answer, so callers wait for it.
    /// </summary>
    protected void EnterPhone(string phone)
    {
        Do("type " + P + "/Panel_Tel/InputField_Tel " + phone);
        Do("call " + P + "/Panel_Tel/Btn_Tel_Next RegisterManager.OnTelPNextClick");
    }

    /// <summary>
    /// Only valid after the password panel is shown.
    /// </summary>
    protected void Login(string password)
    {
        Do("type " + P + "/Panel_PassWord/InputField_PassWord " + password);
        Do("call " + P + "/Panel_PassWord/Btn_PassWord_Login RegisterManager.OnPassWordLoginClick");
    }

    /// <summary>The files of lesson 1's course tree in the lesson server's data.</summary>
    protected const int Lesson1Files = 48;

    /// <summary>
    /// Counts every file under persistentDataPath/id, including subfolders; a missing folder counts
    /// 0.
    /// </summary>
    protected static int LessonFiles(string id)
    {
        string dir = System.IO.Path.Combine(Application.persistentDataPath, id);
        return System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir, "*", System.IO.SearchOption.AllDirectories).Length : 0;
    }

    /// <summary>Downloads lesson 1 from the settings' course list, as the student does before class.</summary>
    protected void DownloadLesson1()
    {
        // This S is local to the method and only names the settings page.
        const string S = "Canvas/Panel_Setting";
        Do("call Canvas/Panel_HomePage/Btn_Setting HomePageManager.OnBtn_SettingClick");
        Do("click " + S + "/Toggles/Tg_DownLoad");
        // Row #1 of the download list is lesson 1; its button appears once the course list has
        // arrived.
        Until(() => Shown(S + "/Panel_DownLoad/Content/#1/Btn_Download"));
        Do("call " + S + "/Panel_DownLoad/Content/#1/Btn_Download DownLoadManager.ClickToDownLoad");
        // the button turns to delete when the count of files arrives, the files go on arriving
        Until(() => Shown(S + "/Panel_DownLoad/Content/#1/Btn_Del") && LessonFiles("1") == Lesson1Files);
        // Returning from settings leaves the student on the home page.
        Do("call " + S + "/Btn_Back UISetting.ClickToBtn_Back");
    }

    protected void LogIn(string phone, string password)
    {
        EnterPhone(phone);
        Until(() => Shown(P + "/Panel_PassWord"));
        Login(password);
        // Both parts matter: the home page can show before the login panel is hidden.
        Until(() => Shown("Canvas/Panel_HomePage") && !Shown(P));
    }
}

/// <summary>A test that starts logged in as a seeded student, on the home page.</summary>
public abstract class HomeTest : AccountTest
{
    /// <summary>
    /// Defaults to the first seeded student.
    /// </summary>
    protected HomeTest() : this("13800000001", "123456") { }

    /// <summary>
    /// AccountTest's constructor runs first and seeds PlayerPrefs; this body then logs in, so each
    /// HomeTest starts on the home page.
    /// </summary>
    protected HomeTest(string phone, string password) { LogIn(phone, password); }
}

public class LoginTests : AccountTest
{
    [Fact]
    public void KnownPhoneAndPasswordLogIn()
    {
        EnterPhone("13800000001");
        Until(() => Shown(P + "/Panel_PassWord"));
        Login("123456");
        Until(() => Shown("Canvas/Panel_HomePage"));
        Until(() => !Shown(P));
        Assert.Equal("小明", GameData.StudentMessage.Name);
        Assert.Equal(1, GameData.StudentMessage.Class_ID);
        // Login also stores the teacher's address and opens the student socket.
        Assert.Equal("127.0.0.2", GameData.teacherIP);
        Assert.NotNull(StudentClient.client);
    }

    [Fact]
    public void TenDigitPhoneAndWrongPasswordShowTheirErrors()
    {
        EnterPhone("1380000000");
        // The ten-digit number is rejected locally, with no wait, before any request is sent.
        Assert.Contains("TelError \"手机号错误，请重新输入\"", Show(P));
        EnterPhone("13800000001");
        Until(() => Shown(P + "/Panel_PassWord"));
        Login("wrong");
        // A wrong password keeps the student on the password panel with an error.
        Until(() => Shown(P + "/Panel_PassWord/PassWordError"));
        Assert.Contains("密码错误", Show(P + "/Panel_PassWord"));
        Assert.False(Shown("Canvas/Panel_HomePage"));
    }
}

public class RegisterTests : AccountTest
{
    [Fact]
    public void UnknownPhoneRegistersWithTheSentCodeAndThenLogsIn()
    {
        // A phone the server doesn't know leads to the register panel.
        EnterPhone("13900000009");
        Until(() => Shown(P + "/Panel_Register"));
        Do("call " + P + "/Panel_Register/Btn_Register_GetVerify RegisterManager.OnRegisterGetVerifyClick");
        // The server log naming the phone shows the code request arrived.
        Until(() => ServerLog.ToString().Contains("13900000009"));
        Do("type " + P + "/Panel_Register/InputField_Register_Verify 000000");
        Do("type " + P + "/Panel_Register/InputField_Register_PassWord pw9");
        Do("call " + P + "/Panel_Register/Btn_Register RegisterManager.OnRegisterClick");
        Frames(0.5f);
        // The wrong code 000000 keeps the register panel open.
        Assert.True(Shown(P + "/Panel_Register"));
        Do("type " + P + "/Panel_Register/InputField_Register_Verify " + SentCode("13900000009"));
        Do("call " + P + "/Panel_Register/Btn_Register RegisterManager.OnRegisterClick");
        // Registering returns to phone entry rather than logging in.
        Until(() => Shown(P + "/Panel_Tel"));
        EnterPhone("13900000009");
        Until(() => Shown(P + "/Panel_PassWord"));
        Login("pw9");
        Until(() => Shown("Canvas/Panel_HomePage"));
    }

    [Fact]
    public void SkipOpensTheHomePage()
    {
        EnterPhone("13900000008");
        Until(() => Shown(P + "/Panel_Register"));
        Do("call " + P + "/Panel_Register/Btn_Register_Skip RegisterManager.OnRegisterSkipClick");
        // Skipping opens the home page at once, without a login.
        Assert.True(Shown("Canvas/Panel_HomePage"));
        Assert.False(Shown(P));
    }
}

public class ForgottenPasswordTests : AccountTest
{
    [Fact]
    public void CodeSetsANewPasswordThatLogsIn()
    {
        // The second seeded student has an account, so the password panel appears.
        EnterPhone("13800000002");
        Until(() => Shown(P + "/Panel_PassWord"));
        Do("call " + P + "/Panel_PassWord/Btn_ForgetPassWord RegisterManager.OnForgetPassWordClick");
        Do("type " + P + "/Panel_Verify/InputField_Verify_Tel 13800000002");
        Do("call " + P + "/Panel_Verify/Btn_Verify_GetVerify RegisterManager.OnVerifyGetVerifyClick");
        Until(() => ServerLog.ToString().Contains("13800000002"));
        Do("type " + P + "/Panel_Verify/InputField_Verify_Verify 000000");
        Do("call " + P + "/Panel_Verify/Btn_Verify_Next RegisterManager.OnVerifyNextClick");
        Frames(0.5f);
        // As at registration, 000000 is refused and the verify panel stays.
        Assert.True(Shown(P + "/Panel_Verify"));
        Do("type " + P + "/Panel_Verify/InputField_Verify_Verify " + SentCode("13800000002"));
        Do("call " + P + "/Panel_Verify/Btn_Verify_Next RegisterManager.OnVerifyNextClick");
        // The right code leads on to the new password panel.
        Until(() => Shown(P + "/Panel_ResetPassWord"));
        Do("type " + P + "/Panel_ResetPassWord/InputField_SetnNew newpw");
        Do("type " + P + "/Panel_ResetPassWord/InputField_EnsurePassWord newpw");
        Do("call " + P + "/Panel_ResetPassWord/Btn_ResetPassWord_OK RegisterManager.OnResetPassWordOKClick");
        Until(() => Shown(P + "/Panel_PassWord"));
        // The new password must work for the same account.
        Login("newpw");
        Until(() => Shown("Canvas/Panel_HomePage"));
    }
}
