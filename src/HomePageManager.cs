/*
 * Picks a random greeting for the home page from server-supplied lists cached in PlayerPrefs, and
 * opens the other panels from its button handlers. Awake checks a server timestamp against the
 * stored one to decide whether the cached lists are reused or refetched, while each OnEnable
 * fetches the current hour. Both paths end in GetTipsList, which combines the common greetings
 * with those for the hour's time band and shows one of them. The exit dialog's confirm handler
 * quits the socket and swaps this page for the login panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class HomePageManager : MonoBehaviour
{
    public Transform panel_DemoClass;
    public Transform panel_HomePage;
    public Transform panel_Setting;
    public Transform panel_AboutMe;
    public Transform panel_LikePlay;
    public Transform panel_SNS;
    public Transform panel_MusicClass;
    public Transform panel_NewSongs;
    public Transform panel_HotSongs;
    public Transform panel_Login;
    public Transform panel_Exit;
    public Text Tx_Tips;
    private List<string> List_Tips = new List<string>();//问候语列表
    /// <summary>
    /// Hour of day, 0 to 23, from the server or the local clock. It stays 0 until GetCurrentTime
    /// completes, so a GetTipsList call before then uses the dawn band.
    /// </summary>
    private int systemTime;//获取系统时间
    /// <summary>
    /// Stays null when the timestamp check fails or returns a non-200 code.
    /// </summary>
    private string timeStamp;//接口请求问候语的时间戳
    private void Awake() 
    {
        // Runs once per component instance, unlike the hour fetch in OnEnable, which repeats each
        // time the page is shown.
        StartCoroutine(CheckIsUpdate(GameData.checkIsUpdateGreetings + "type=1"));//查看问候语是否更新
    }
    private void OnEnable()
    {
        // Clears any exit dialog left open when the page was last hidden.
        panel_Exit.gameObject.SetActive(false);
        //获取系统时间
        StartCoroutine(GetCurrentTime(GameData.GetCurrentTime));
    }
    //查看问候语是否更新
    private IEnumerator CheckIsUpdate(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.LogError("Error:" + w.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                //返回了有效的时间戳
                if (jd["detail"].ToString() != null)
                {
                    timeStamp = jd["detail"].ToString();
                }
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
        // There are three outcomes here. A stored stamp that matches, or no fresh stamp at all,
        // reuses the cache. A different stamp clears the cache and refetches. No stored stamp
        // triggers the first fetch.
        if (PlayerPrefs.GetString("timesTamp") != string.Empty)
        {
            //说明有记录过时间（检查失败时沿用本地记录）
            if (timeStamp == null || timeStamp.Equals(PlayerPrefs.GetString("timesTamp")))
            {
                //两次时间一致， 则默认老师无问候语更新
                Debuger.Log("相同");
                //直接使用本地记录
                GetTipsList();
            }
            else
            {
                //不一致，则表示问候语有更新，删除所有旧数据
                Debuger.Log("更新");

                // All five category keys and the stamp are removed together, so GetTipsList cannot
                // mix old and new lists. A failed refetch also leaves no stamp, which forces
                // another fetch on the next run.
                PlayerPrefs.DeleteKey("timesTamp");
                PlayerPrefs.DeleteKey("Common");//通用
                PlayerPrefs.DeleteKey("Morning");//早上
                PlayerPrefs.DeleteKey("Afternoon");//下午
                PlayerPrefs.DeleteKey("Night");//晚上
                PlayerPrefs.DeleteKey("Dawn");//凌晨

                //重新请求问候语（问候语保存后才记录新时间戳）
                StartCoroutine(GetAllGreetings(GameData.GetAllGreetings + "clientType=1"));

            }
        }
        else
        {
            //没有记录过时间戳，请求问候语（保存后记录时间戳）
            StartCoroutine(GetAllGreetings(GameData.GetAllGreetings + "clientType=1"));
        }
    }
    //获取时间戳自带的时间    
    private IEnumerator GetCurrentTime(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debuger.LogError("Error:" + w.error);
            DateTime dt = System.DateTime.Now;
            // Falls back to the device clock. The "HH" format gives a two-digit 24-hour value, so
            // 9 pm yields "21" and parses to 21.
            systemTime = int.Parse(dt.ToString("HH"));
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                //返回了有效的时间戳
                if (jd["detail"].ToString() != null)
                {
                    // Reads the hour from the nested detail.hour field of the response.
                    systemTime = int.Parse(jd["detail"]["hour"].ToString());
                }
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
                DateTime dt = System.DateTime.Now;
                systemTime = int.Parse(dt.ToString("HH"));
            }
        }
        //取得问候语列表
        GetTipsList();
    }
    //请求所有的问候语
    private IEnumerator GetAllGreetings(string url)
    {
        WWW w = new WWW(url);

        yield return w;
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.LogError("Error:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);

            JsonData jd = JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                //将获取到的数据保存本地
                if (jd["detail"].Count > 0)
                {
                    // Each detail entry carries a type from 1 to 5 and a greetings array. The
                    // array is stored back as JSON text under that type's key, and any other type
                    // is skipped.
                    for (int i = 0; i < jd["detail"].Count; i++)
                    {
                        List<string> List_Str = new List<string>();
                        int type = int.Parse(jd["detail"][i]["type"].ToString());
                        switch (type)
                        {
                            case 1:
                                //通用
                                string str01 = jd["detail"][i]["greetings"].ToJson();
                                PlayerPrefs.SetString("Common", str01);
                                break;
                            case 2:
                                //早上
                                string str02 = jd["detail"][i]["greetings"].ToJson();
                                PlayerPrefs.SetString("Morning", str02);
                                break;
                            case 3:
                                //下午
                                string str03 = jd["detail"][i]["greetings"].ToJson();
                                PlayerPrefs.SetString("Afternoon", str03);
                                break;
                            case 4:
                                //晚上
                                string str04 = jd["detail"][i]["greetings"].ToJson();
                                PlayerPrefs.SetString("Night", str04);
                                break;
                            case 5:
                                //凌晨
                                string str05 = jd["detail"][i]["greetings"].ToJson();
                                PlayerPrefs.SetString("Dawn", str05);
                                break;
                        }
                    }
                }
                // The stamp is saved only after the lists, and only on a 200 response, so a failed
                // fetch is retried on the next start.
                PlayerPrefs.SetString("timesTamp", timeStamp);
                //取得问候语列表
                GetTipsList();
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
    }
    //取得问候语列表
    private void GetTipsList()
    {
        List_Tips.Clear();
        //取出本地保存的常用问候语
        string str_Common = PlayerPrefs.GetString("Common");
        //问候语尚未保存（首次请求未返回），保存后会再次调用
        if (str_Common == string.Empty) return;
        JsonData jd1 = JsonMapper.ToObject(str_Common);
        for (int i = 0; i < jd1.Count; i++)
        {
            // Each stored entry is an object whose content field holds the greeting text.
            List_Tips.Add(jd1[i]["content"].ToString());
        }
        // Half-open bands pick the extra list: 6–11 morning, 12–17 afternoon, 18–23 night, 0–5
        // dawn. For example, hour 14 adds the Afternoon entries to the common ones.
        if (systemTime >= 6 && systemTime < 12)
        {
            //早上
            string str_Morning = PlayerPrefs.GetString("Morning");
            JsonData jd2 = JsonMapper.ToObject(str_Morning);
            for (int i = 0; i < jd2.Count; i++)
            {
                List_Tips.Add(jd2[i]["content"].ToString());
            }
        }
        else if (systemTime >= 12 && systemTime < 18)
        {
            string str_Afternoon = PlayerPrefs.GetString("Afternoon");
            JsonData jd3 = JsonMapper.ToObject(str_Afternoon);
            for (int i = 0; i < jd3.Count; i++)
            {
                List_Tips.Add(jd3[i]["content"].ToString());
            }
        }
        else if (systemTime >= 18 && systemTime < 24)
        {
            string str_Night = PlayerPrefs.GetString("Night");
            JsonData jd4 = JsonMapper.ToObject(str_Night);
            for (int i = 0; i < jd4.Count; i++)
            {
                List_Tips.Add(jd4[i]["content"].ToString());
            }
        }
        else if (systemTime >= 0 && systemTime < 6)
        {
            string str_Dawn = PlayerPrefs.GetString("Dawn");
            JsonData jd5 = JsonMapper.ToObject(str_Dawn);
            for (int i = 0; i < jd5.Count; i++)
            {
                List_Tips.Add(jd5[i]["content"].ToString());
            }
        }
        //显示本次获取到的问候语
        ShowTips();
    }
    //显示本次获取到的问候语
    private void ShowTips()
    {
        System.Random ran = new System.Random();
        // The upper bound of Next is exclusive, so with 5 greetings the index runs from 0 to 4.
        int RandKey = ran.Next(0, List_Tips.Count);
        Tx_Tips.text = List_Tips[RandKey];
    }
    #region 外部调用事件
    public void OnBtn_DemoClassClick()
    {
        // Each of these handlers only activates its panel, and the home page stays active beneath
        // it.
        panel_DemoClass.gameObject.SetActive(true);
    }
    public void OnBtn_SettingClick()
    {
        panel_Setting.gameObject.SetActive(true);
    }
    public void OnBtn_AboutMeClick()
    {
        panel_AboutMe.gameObject.SetActive(true);
    }
    public void OnBtn_LikePlayClick()
    {
        panel_LikePlay.gameObject.SetActive(true);
    }
    public void OnBtn_SNSClick()
    {
        panel_SNS.gameObject.SetActive(true);
    }
    public void OnBtn_MusicClassClick()
    {
        panel_MusicClass.gameObject.SetActive(true);
    }
    public void OnBtn_NewSongsClick()
    {
        panel_NewSongs.gameObject.SetActive(true);
    }
    public void OnBtn_HotSongsClick()
    {
        panel_HotSongs.gameObject.SetActive(true);
    }
    public void OnBtn_ExitClick()
    {
        panel_Exit.gameObject.SetActive(true);
    }
    public void OnBtn_Sure()
    {
        // Quits the socket connection before the home page is replaced by the login panel.
        StudentClient._Init.SocketQuit();
        panel_HomePage.gameObject.SetActive(false);
        panel_Login.gameObject.SetActive(true);
    }
    public void OnBtn_Cancel()
    {
        // Hides the dialog without leaving the home page.
        panel_Exit.gameObject.SetActive(false);
    }
    #endregion
}
