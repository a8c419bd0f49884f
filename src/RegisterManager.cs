/*
 * Runs the phone-number login, registration and password-reset flow by switching which sub-panel
 * is active and sending requests through coroutines. Each click handler copies input fields into
 * the shared fields currentID, currentPassWord and currentVerify, builds a URL with escaped query
 * values and starts a coroutine. The coroutine sends a form, waits, parses the JSON reply and
 * moves to the next panel when the code matches. Later requests reuse the values earlier steps
 * stored: the phone step or the reset code request sets currentID, and the verify step sets the
 * code the reset request resends. A successful login copies the student record into GameData and
 * then looks up the teacher's IP to open a connection.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using LitJson;

public class RegisterManager : MonoBehaviour
{
    /// <summary>
    /// ClickToBack tests these five panels in this order and steps back from the first one that is
    /// active; OnEnable leaves only Panel_Tel on.
    /// </summary>
    public Transform Panel_Tel;
    public Transform Panel_PassWord;
    public Transform Panel_Register;
    public Transform Panel_Verify;
    public Transform Panel_ResetPassWord;

    /// <summary>
    /// These panels lie outside the login steps: the home page opens on login or skip, and the
    /// hello panel opens when backing out of the phone step.
    /// </summary>
    public Transform Panel_HomePage;
    public Transform Panel_Setting;
    public Transform Panel_Login;
    public Transform Panel_Hello;

    public Button Btn_Tel_Next;
    public Button Btn_ForgetPassWord;
    public Button Btn_PassWord_Login;
    public Button Btn_Register_GetVerify;
    public Button Btn_Register;
    public Button Btn_Verify_GetVerify;
    public Button Btn_Verify_Next;
    public Button Btn_ResetPassWord_OK;
    public Button Btn_Register_Skip;

    public InputField InputField_Tel;
    public InputField InputField_PassWord;
    public InputField InputField_Register_Verify;
    public InputField InputField_Register_PassWord;
    public InputField InputField_Verify_Tel;
    public InputField InputField_Verify_Verify;
    public InputField InputField_SetnNew;
    public InputField InputField_EnsurePassWord;

    /// <summary>
    /// Click handlers and coroutines share these fields. Handlers fill them from input fields
    /// before starting a request, and later requests in the same route read what an earlier step
    /// stored.
    /// </summary>
    string currentID;
    string currentPassWord;
    string currentVerify;
    string EnsurePassWord;

    public Text TelError;
    public Text PassWordError;

    public Button Btn_Back;

    /// <summary>
    /// This runs each time the object is enabled, so reopening the login always restarts at the
    /// phone step with the errors and back button hidden.
    /// </summary>
    void OnEnable()
    {
        Panel_Tel.gameObject.SetActive(true);
        Panel_PassWord.gameObject.SetActive(false);
        Panel_Register.gameObject.SetActive(false);
        Panel_Verify.gameObject.SetActive(false);
        Panel_ResetPassWord.gameObject.SetActive(false);
        TelError.gameObject.SetActive(false);
        PassWordError.gameObject.SetActive(false);

        Btn_Back.gameObject.SetActive(false);

        TelError.gameObject.SetActive(false);
    }

    //路线1：输入帐号 - 检测手机账号是否存在 - 密码输入 - 登录
    //路线2：输入手机号 - 检测手机账号是否存在 - 输入验证码与密码 - 注册
    //路线3：输入手机号 - 忘记密码 - 输入验证码（发送验证码） - 检测验证码 - 设置新密码
    #region 点击事件
    //第一个界面的下一步
    public void OnTelPNextClick()
    {
        currentID = InputField_Tel.text;

       // Only the length is tested: any 11-character entry is sent, while an empty or differently
       // sized entry shows TelError and sends nothing.
       if (currentID.Length == 11)
        {
            // The number is escaped into the query, and the reply code decides between the
            // register and password panels.
            StartCoroutine(CheckPhoneNumMethod(GameData.InternetCheckPhoneNum + "phone=" + WWW.EscapeURL(currentID)));
        }

        else
        {
            TelError.gameObject.SetActive(true);
            TelError.text = "手机号错误，请重新输入";
        }
    }

    //忘记密码按键
    public void OnForgetPassWordClick()
    {
        // The typed password is cleared before switching to the verify panel; the back button
        // returns here from that panel.
        InputField_PassWord.text = string.Empty;
        Panel_PassWord.gameObject.SetActive(false);
        Panel_Verify.gameObject.SetActive(true);
        Btn_Back.gameObject.SetActive(true);
    }

    //密码界面的登陆
    public void OnPassWordLoginClick()
    {
        // The password is kept in currentPassWord and cleared from the field first. LoginMethod
        // sends it in the form body, not in the URL.
        currentPassWord = InputField_PassWord.text;
        InputField_PassWord.text = string.Empty;
        StartCoroutine(LoginMethod(GameData.InternetLogin + "phone=" + WWW.EscapeURL(currentID) + "&user_type=1"));
    }

    //注册第一界面的验证码按键
    public void OnRegisterGetVerifyClick()
    {
        // This uses the currentID stored by the phone step, and the type value asks for a
        // registration code. The reset route sends forgetpwd instead.
        StartCoroutine(SendCodeMethod(GameData.InternetSendCode + "phone=" + WWW.EscapeURL(currentID) + "&type=reg"));        
        Debuger.Log("注册界面，获取验证码");
    }

    //注册界面：将验证码以及密码上传至服务器，等待返回数据
    public void OnRegisterClick()
    {
        // The phone number fills both reg_nickname and reg_phone. The password is left out of the
        // URL; RegisterNumMethod adds it as reg_password.
        currentPassWord = InputField_Register_PassWord.text;
        currentVerify = InputField_Register_Verify.text;
        StartCoroutine(RegisterNumMethod(GameData.InternetRegister + "reg_nickname=" + WWW.EscapeURL(currentID) + "&reg_phone=" + WWW.EscapeURL(currentID) + "&valicode=" + WWW.EscapeURL(currentVerify) + "&user_type=1"));
    }

    //修改密码界面，获取验证码
    public void OnVerifyGetVerifyClick()
    {
        // The reset route reads its own phone field and overwrites currentID, which VerifyMethod
        // and SetNewPWDMethod then reuse.
        currentID = InputField_Verify_Tel.text;
        Debuger.Log("修改密码界面，获取验证码");
        StartCoroutine(SendCodeMethod(GameData.InternetSendCode + "phone=" + WWW.EscapeURL(currentID) + "&type=forgetpwd"));
    }

    //检测验证码
    public void OnVerifyNextClick()
    {
        currentVerify = InputField_Verify_Verify.text;
        // currentVerify keeps this code after the request because the new-password request sends
        // the same code again.
        StartCoroutine(VerifyMethod(GameData.InternetVerify + "phone=" + WWW.EscapeURL(currentID) + "&valicode=" + WWW.EscapeURL(currentVerify)));
        Debuger.Log(GameData.InternetVerify + "phone=" + currentID + "&valicode=" + currentVerify);
    }

    //设置新密码
    public void OnResetPassWordOKClick()
    {
        currentPassWord = InputField_SetnNew.text;
        EnsurePassWord = InputField_EnsurePassWord.text;
        // A request is sent only when both entries match; on a mismatch nothing is sent and the
        // reset panel stays open.
        if (currentPassWord == EnsurePassWord)
        {
            StartCoroutine(SetNewPWDMethod(GameData.InternetSetNewPWD + "phone=" + WWW.EscapeURL(currentID) + "&valicode=" + WWW.EscapeURL(currentVerify)));
        }
        Debuger.Log("重置密码成功！");
    }

    //跳过
    public void OnRegisterSkipClick()
    {
        // Skipping makes no server call; it shows the home page and hides the login panel.
        Panel_HomePage.gameObject.SetActive(true);
        Panel_Login.gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Only the first active panel is handled, checked in a fixed order. The phone panel closes the
    /// login for the hello panel, password and register go back to phone, verify goes back to
    /// password, and reset goes back to verify. If no panel is active, it only logs.
    /// </summary>
    public void ClickToBack()
    {
        if (Panel_Tel.gameObject.activeSelf)
        {
            Panel_Login.gameObject.SetActive(false);
            Panel_Hello.gameObject.SetActive(true);
        }
        else if (Panel_PassWord.gameObject.activeSelf)
        {
            Panel_PassWord.gameObject.SetActive(false);
            Panel_Tel.gameObject.SetActive(true);
            Btn_Back.gameObject.SetActive(false);
            TelError.gameObject.SetActive(false);
        }
        else if (Panel_Register.gameObject.activeSelf)
        {
            Panel_Register.gameObject.SetActive(false);
            Panel_Tel.gameObject.SetActive(true);
        }
        else if (Panel_Verify.gameObject.activeSelf)
        {
            Panel_Verify.gameObject.SetActive(false);
            Panel_PassWord.gameObject.SetActive(true);
            PassWordError.gameObject.SetActive(false);
        }
        else if (Panel_ResetPassWord.gameObject.activeSelf)
        {
            Panel_ResetPassWord.gameObject.SetActive(false);
            Panel_Verify.gameObject.SetActive(true);
        }
        else
        {
            Debuger.LogError("No Logic");
        }
    }

    #region 方法实现

    //检测手机账号是否存在
    public IEnumerator CheckPhoneNumMethod(string url)
    {
        string urlname = string.Empty;
        // Passing a WWWForm makes WWW send a POST, while the phone number itself rides in the URL
        // query.
        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        WWW w = new WWW(url, form);
        // The loading indicator opens before the request is awaited and closes as soon as it
        // returns, on success or error alike.
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // A transport error is only logged, and the phone panel stays as it was.
        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            //analysis json data
            JsonData jd = JsonMapper.ToObject(w.text);

            //数据转移
            if (jd["code"] + "" == "200")   //返回数据为200，进入注册界面
            {
                // jd["code"] + "" turns the JSON value into text, so a numeric 200 and a string
                // "200" both match.
                Debuger.Log(jd["detail"]);
                // The field is read again and then cleared, so returning to the phone step shows
                // it empty.
                currentID = InputField_Tel.text;
                InputField_Tel.text = string.Empty;
                Panel_Tel.gameObject.SetActive(false);
                Panel_Register.gameObject.SetActive(true);
                Btn_Back.gameObject.SetActive(true);
                PassWordError.gameObject.SetActive(false);
            }
            else if (jd["code"] + "" == "201")  //返回数据为201，进入密码登录界面
            {
                currentID = InputField_Tel.text;
                InputField_Tel.text = string.Empty;
                Panel_Tel.gameObject.SetActive(false);
                Panel_PassWord.gameObject.SetActive(true);
                Btn_Back.gameObject.SetActive(true);
                PassWordError.gameObject.SetActive(false);
            }

            // Any other code leaves the phone panel showing. The raw reply is logged whenever one
            // arrived.
            Debuger.Log(w.text);
        }
    }

    //注册账号，并且得到相应数据
    public IEnumerator RegisterNumMethod(string url)
    {
        string urlname = string.Empty;

        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        // The password travels as a form field, while the phone, nickname and code are in the
        // query.
        form.AddField("reg_password", currentPassWord);
        WWW w = new WWW(url, form);
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            //analysis json data
            JsonData jd = JsonMapper.ToObject(w.text);

            //数据转移
            if (jd["code"] + "" == "200")   //返回数据为200（注册成功！）
            {
                Debuger.Log(jd["detail"]);
                // Success returns to the phone step and clears both register fields and TelError.
                Panel_Register.gameObject.SetActive(false);
                Panel_Tel.gameObject.SetActive(true);
                InputField_Register_Verify.text = string.Empty;
                InputField_Register_PassWord.text = string.Empty;
                TelError.gameObject.SetActive(false);
            }
            else
            {
                // Failure keeps the register panel and its inputs; only the detail is logged.
                Debuger.Log(jd["detail"]);
            }

            Debuger.Log(w.text);
        }
    }

    public IEnumerator LoginMethod(string url)
    {
        string urlname = string.Empty;
        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        form.AddField("password", currentPassWord);
        WWW w = new WWW(url, form);
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            //analysis json data
            JsonData jd = JsonMapper.ToObject(w.text);

            //数据转移
            if (jd["code"].ToString().Equals("200"))   //返回数据为200（登录成功！）
            {            
                // This hides any earlier wrong-password message once the reply code is 200.
                PassWordError.gameObject.SetActive(false);
                //学生个人信息
                GameData.StudentMessage.Name = jd["detail"]["nickname"] + "";          //昵称
                GameData.StudentMessage.Phone = jd["detail"]["phone"] + "";            //手机                    
                GameData.StudentMessage.PWD = jd["detail"]["password"] + "";           //密码
                // int.Parse throws on text that is not a whole number, which ends the coroutine
                // before LoginSuf runs.
                GameData.StudentMessage.School_ID = int.Parse(jd["detail"]["school_id"].ToString());//学校
                GameData.StudentMessage.Grade_ID = int.Parse(jd["detail"]["gid"].ToString());        //年纪
                GameData.StudentMessage.Class_ID = int.Parse(jd["detail"]["cid"].ToString());        //班级
                // Class_ID must be set here, before LoginSuf puts it into the teacher-IP URL.
                GameData.StudentMessage.ID = int.Parse(jd["detail"]["sid"].ToString());              //学生编号(ID)

                LoginSuf();
            }          
            else
            {
                // Every non-200 code, whatever its cause, is shown as a wrong password.
                PassWordError.gameObject.SetActive(true);
                PassWordError.text = "密码错误，请重新输入";
            }
        }
    }

    /// <summary>
    /// This opens the home page but leaves the login panel active until GetTeacherIP finishes and
    /// hides it.
    /// </summary>
    void LoginSuf()
    {
        InputField_Register_Verify.text = string.Empty;
        Panel_HomePage.gameObject.SetActive(true);
        Debuger.Log("登陆成功");
        StartCoroutine(GetTeacherIP(GameData.GetIpByClass + "cid=" + GameData.StudentMessage.Class_ID));

    }

    IEnumerator GetTeacherIP(string url)
    {
        // This is a plain GET with no form and no loading indicator, unlike the login requests.
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone)
        {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.Log("Eorr:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);

            if (jd["code"].ToString().Equals("200"))
            {
                // The connection is set up only when detail exists and its ip is not empty;
                // otherwise only a log line is written.
                if (jd["detail"] != null && !jd["detail"]["ip"].Equals(""))
                {
                    // teacherIP is stored and isPing reset before InitSocket and then
                    // LinkToTeacher are called.
                    GameData.teacherIP = jd["detail"]["ip"].ToString();
                    GameData.isPing = false;
                    StudentClient._Init.InitSocket();
                    Link.LinkToTeacher();
                    Debuger.Log("TeacherIP:" + GameData.teacherIP);
                }
                else
                {
                    Debuger.Log("未上课");
                }
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
        // This sits outside every branch, so the login panel also closes after a transport error,
        // a failed code or a missing IP.
        Panel_Login.gameObject.SetActive(false);
    }

    /// <summary>
    /// The reply is only logged and no panel changes, so the user stays on the panel holding the
    /// code field.
    /// </summary>
    public IEnumerator SendCodeMethod(string url)
    {
        string urlname = string.Empty;
        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        WWW w = new WWW(url, form);
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            Debuger.Log(w.text);
        }
    }

    public IEnumerator VerifyMethod(string url)
    {
        string urlname = string.Empty;
        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        WWW w = new WWW(url, form);
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);

            // On success only the verify inputs are cleared; currentID and currentVerify keep
            // their values for SetNewPWDMethod.
            if (jd["code"] + "" == "200")
            {
                Debuger.Log(jd["detail"]);
                Panel_Verify.gameObject.SetActive(false);
                Panel_ResetPassWord.gameObject.SetActive(true);
                InputField_Verify_Tel.text = string.Empty;
                InputField_Verify_Verify.text = string.Empty;
                Btn_Back.gameObject.SetActive(true);
            }
            else
            {
                Debuger.Log(jd["detail"]);
            }
            Debuger.Log(w.text);
        }
    }

    /// <summary>
    /// The phone and code go in the query, and the new password goes in the newpwd form field.
    /// </summary>
    public IEnumerator SetNewPWDMethod(string url)
    {
        string urlname = string.Empty;
        WWWForm form = new WWWForm();
        form.AddField("url", urlname);
        form.AddField("newpwd", currentPassWord);
        WWW w = new WWW(url, form);
        Manager._instance.OpenLoading();
        yield return w;
        Manager._instance.CloseLoading();
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);

            if (jd["code"] + "" == "200")
            {
                Debuger.Log(jd["detail"]);
                // Success returns to the password login panel and clears both new-password fields
                // and any error.
                Panel_ResetPassWord.gameObject.SetActive(false);
                Panel_PassWord.gameObject.SetActive(true);
                PassWordError.gameObject.SetActive(false);
                InputField_SetnNew.text = string.Empty;
                InputField_EnsurePassWord.text = string.Empty;
                Btn_Back.gameObject.SetActive(true);
            }
            else
            {
                // A failed code leaves the reset panel open with its inputs and logs only the
                // detail.
                Debuger.Log(jd["detail"]);
            }
            Debuger.Log(w.text);
        }
    }
    #endregion
}
