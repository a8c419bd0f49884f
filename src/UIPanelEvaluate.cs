/*
 * Shows the result of a finished exercise and moves on from it. ShowStar turns a score into zero
 * to three stars and lights them one by one. It also sets the message and fills weighted bars from
 * the Manager totals for the current homework state. ClickToSure opens the detailed score panel
 * for that state with the stored score. Btn_NextToHomePage shows the loading panel and, when the
 * theory panel is open, uploads the theory score and each chosen answer. After one second it
 * closes everything through CloseThePanel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class UIPanelEvaluate : MonoBehaviour {

    public Transform Panel_Loading;
    /// <summary>
    /// 乐理界面
    /// </summary>
    public Transform Panel_MusTheory;
    /// <summary>
    /// 节奏界面
    /// </summary>
    public Transform Panel_Rhythm;
    /// <summary>
    /// 视唱界面
    /// </summary>
    public Transform Panel_Music;
    /// <summary>
    /// 存放当前作业具体内容的tg容器
    /// </summary>
    public Transform Tg_Content;
    /// <summary>
    /// 视唱作业分数界面
    /// </summary>
    public Transform Panel_Score_Music;
    /// <summary>
    /// 视唱检测界面
    /// </summary>
    public Transform Panel_PlayVideo_Music;
    /// <summary>
    /// 节奏作业分数界面
    /// </summary>
    public Transform Panel_Score_Rhythm;
    /// <summary>
    /// 星星容器界面
    /// </summary>
    public Transform Panel_Star;
    /// <summary>
    /// 视唱音准
    /// </summary>
    public Slider Slider_Pitch;
    /// <summary>
    /// 视唱节奏
    /// </summary>
    public Slider Slider_Rhythm;
    /// <summary>
    /// 视唱停顿
    /// </summary>
    public Slider Slider_Timer;
    /// <summary>
    /// 视唱音准数值
    /// </summary>
    public Text Tx_Pitch;
    /// <summary>
    /// 视唱节奏数值
    /// </summary>
    public Text Tx_Rhythm;
    /// <summary>
    /// 视唱停顿数值
    /// </summary>
    public Text Tx_Timer;
    /// <summary>
    /// 文本显示得到X颗星
    /// </summary>
    public Text text_Evaluate;
    /// <summary>
    /// 分数
    /// </summary>
    float _Score;
    /// <summary>
    /// 保存分数
    /// </summary>
    public static int Score;
    /// <summary>
    /// 对应的作业管理器
    /// </summary>
    public HomeworkManager hwMag;
	void Start () {
	
	}
    /// <summary>
    /// 通过传入的判定分数 打开不同的界面
    /// </summary>
    /// <param name="_score">判定分数</param>
    public void ShowStar(float _score)
    {
        Debuger.Log("分数评定1： "+_score);
        // Kept for ClickToSure, which hands it to the score panel.
        _Score = _score;
        int score = 0;
        // Bands: above 0 and below 30 gives 1 star, 30 up to 70 gives 2, and 70 and above gives 3;
        // 0, a negative value or NaN gives 0. For example 45 gives 2 stars.
        if (_score > 0 && _score < 30)
        {
            score = 1;
        }
        else if (_score >= 30 && _score < 70)
        {
            score = 2;
        }
        else if (_score >= 70)
        {
            score = 3;
        }
        else
        {
            score = 0;
        }

        // Every star is reset to the unlit sprite first, so stars from an earlier result do not
        // stay lit.
        for (int i = 0; i < Panel_Star.childCount; i++)
        {
            Image im = Panel_Star.GetChild(i).GetComponent<Image>();
            im.sprite = Resources.Load("toumingxingxing", typeof(Sprite)) as Sprite;
        }

        // Runs in the background; the text and bars below are set at once while the stars light up
        // in half-second steps.
        StartCoroutine(StarLight(score, 0.5f));

            switch (score)
            {
                case 0:
                    text_Evaluate.text = "没获得星星，继续加油哦~";
                    break;
                case 1:
                    text_Evaluate.text = "哇！获得了1颗星，继续加油哦~";
                    break;
                case 2:
                    text_Evaluate.text = "哇！获得了2颗星，继续加油哦~";
                    break;
                case 3:
                    text_Evaluate.text = "哇！获得了3颗星，继续加油哦~";
                    break;
                default:
                    break;
            }
        if (GameData.homeworkState == GameData.HomeworkState.Rhythm)
        {

            
            // Each total is divided by 100 for each entry in the player's LineList.
            float R = Manager._instance.Score_Rhythm / (Player._instance.LineList.Count * 100);
            float T = Manager._instance.Score_Timer / (Player._instance.LineList.Count * 100);
            ShowSlider2(R, T);
        }
        // A separate if, not else-if; homework states other than Rhythm and Music leave the bars
        // unchanged.
        if (GameData.homeworkState == GameData.HomeworkState.Music)
        {

            float P = Manager._instance.Score_Pitch / (Player._instance.LineList.Count * 100);
            float R = Manager._instance.Score_Rhythm / (Player._instance.LineList.Count * 100);
            float T = Manager._instance.Score_Timer / (Player._instance.LineList.Count * 100);
            Debuger.Log("分数评定2： " +P+"   "+R+"   "+T);
            ShowSlider3(P, R, T);
        }
        
    }
    /// <summary>
    /// 获得星星显示效果
    /// </summary>
    /// <param name="i"></param>
    /// <param name="v"></param>
    /// <returns></returns>
    IEnumerator StarLight(int i, float v)
    {

        // Lights the first i stars and waits v seconds before each one. With i = 3 and v = 0.5
        // they turn on at 0.5, 1.0 and 1.5 seconds. Panel_Star needs at least i children.
        for (int j = 0; j < i; j++)
        {
            yield return new WaitForSeconds(v);
            Image im = Panel_Star.GetChild(j).GetComponent<Image>();
            im.sprite = Resources.Load("xingxing", typeof(Sprite)) as Sprite;
        }
    }
    /// <summary>
    ///  节奏界面展示分数（介绍：音准1000的圆环 节奏1000的圆环 停顿1000的圆环 叠加于一起
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public void ShowSlider2(float a,float b)
    {
        // Rhythm is weighted ×3 and pause ×5, as in ShowSlider3. The text is value × 100 cut to an
        // integer; for example b = 0.2 gives a bar of 1 and "100%".
        Slider_Rhythm.value = a * 3;
        Slider_Timer.value = b * 5;
        Tx_Rhythm.text  = ((int)(a*3 * 100)).ToString ()+"%";
        Tx_Timer.text  = ((int)(b*5 * 100)).ToString () + "%";
    }
    /// <summary>
    /// 视唱界面展示分数（介绍：音准1000的圆环 节奏1000的圆环 停顿1000的圆环 叠加于一起
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="c"></param>
    public void ShowSlider3(float a, float b, float c)
    {
        // Pitch is weighted ×2, rhythm ×3 and pause ×5. The text is the bar value times 100, cut
        // to an integer, so a = 0.25 gives a bar of 0.5 and "50%".
        Slider_Pitch.value = a * 2;
        Slider_Rhythm.value = b * 3;
        Slider_Timer.value = c * 5;
        Tx_Pitch.text = ((int)(a * 2 * 100)).ToString() + "%";
        Tx_Rhythm.text =((int)(b * 3 * 100)).ToString() + "%";
        Tx_Timer.text =( (int)(c * 5 * 100)).ToString() + "%";
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 下一题  回到主页
    /// </summary>
    public void Btn_NextToHomePage()
    {
        // Shown at once and hidden by CloseThePanel after the one-second Invoke below.
        Panel_Loading.gameObject.SetActive(true);

        // Uploads happen only for the music theory exercise; other exercises go straight to the
        // delayed close.
        if (Panel_MusTheory.gameObject.activeSelf)
        {
            // Starts at child 1, so child 0 of Tg_Content is not checked; every pressed item sends
            // the score.
            for (int i = 1; i < Tg_Content.childCount; i++)
            {
                if (Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().isPress)
                {
                    // A stored upload id above 0 adds id= to the query; otherwise the query
                    // carries only sid, part_id and score.
                    if (Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_musTheory > 0)
                    {
                        int id =Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_musTheory ;
                        // Score is the static field, not the _Score passed to ShowStar.
                        StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult + "id=" + id + "&sid=" + GameData.StudentMessage.ID + "&part_id=" + hwMag.id_MusicTheory + "&score=" + Score));
                    }
                    else
                    {
                        StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult + "sid=" + GameData.StudentMessage.ID + "&part_id=" + hwMag.id_MusicTheory + "&score=" + Score));
                    }
                }
            }
            

            //存储答案

            if (MusicTheoryManager._List_AnswerID.Count > 0)
            {
                //当服务器有返回id时 上传
                for (int j = 0; j < MusicTheoryManager._List_AnswerID.Count; j++)
                {
                    // Entry j of the answer-id list pairs with entry j of the question list and of
                    // the chosen-answer list, so those two must be at least as long.
                    int id = MusicTheoryManager._List_AnswerID[j];
                    // Only the text before the first comma is the question id: "12,3" gives 12,
                    // and non-numeric text throws.
                    int hid = int.Parse(MusicTheoryManager._List_QuestionID[j].Split(',')[0]);
                    string answer = MusicTheoryManager.List_chooseAnswer[j];
                    StartCoroutine(UpLoadAnswer(GameData.SubmitOrUpdateStuHomeworkAnswer + "id=" + id + "&sid=" + GameData.StudentMessage.ID + "&hid=" + hid + "&answer=" + answer));
                }
            }
            else
            {
                //按界面存储选项答案
                for (int i = 0; i < MusicTheoryManager._List_QuestionID.Count; i++)
                {
                    // Without stored answer ids, one answer is sent per question and the query
                    // omits id=.
                    int hid_ = int.Parse(MusicTheoryManager._List_QuestionID[i].Split(',')[0]);
                    string answer_ = MusicTheoryManager.List_chooseAnswer[i];

                    StartCoroutine(UpLoadAnswer(GameData.SubmitOrUpdateStuHomeworkAnswer + "sid=" + GameData.StudentMessage.ID + "&hid=" + hid_ + "&answer=" + answer_));
                }
            }
        }


        // CloseThePanel runs after one second whether or not the uploads have answered.
        // Deactivating this object then stops any coroutine still running on it.
        Invoke("CloseThePanel", 1);
    }


    IEnumerator UpLoadAnswer(string url)
    {
        // Sends a GET request with all data in the query string.
        WWW w = new WWW(url);
        Debuger.Log(url);
        yield return w;

        //如果没有链接到服务器则返回错误状态
        if (!(w.error == null))
        {
            Debuger.Log("错误:" + w.error);

        }
        else
        {
            //获取服务器返回的文件(简单格式如Json)
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);
            // Success is a "code" of 200 in the JSON body; any other code logs the server's
            // description.
            if (jd["code"].ToString().Equals("200"))
            {

                Debuger.Log("上传答案成功");
            }
            else
            {
                Debuger.LogError(jd["description"].ToString());
            }
        }
    }
    /// <summary>
    /// 上传服务器本次的作业分数记录
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator UpLoadScore(string url)
    {

        //向服务器发送请求       
        WWW w = new WWW(url);
        yield return w;

        if (!(w.error == null))
        {
            Debuger.LogError("错误:" + w.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            // A code of 200 needs no action; anything else logs the description.
            if (jd["code"].ToString().Equals("200"))
            {
            }
            else
            {
                Debuger.LogError(jd["description"].ToString());
            }

        }
    }

    void CloseThePanel()
    {
        // Refreshes the homework home page before hiding the loading, evaluation and theory
        // panels.
        hwMag.Panel_MusHomePage.GetComponent<UIHomePage>().Refeash();
        Panel_Loading.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        Panel_MusTheory.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击确定
    /// </summary>
    public void ClickToSure()
    {
        // Rhythm and Music each open their own score panel with the score stored by ShowStar; both
        // also hide this panel and the playback panel.
        if (GameData.homeworkState ==GameData .HomeworkState .Rhythm)
        {
            Panel_Score_Rhythm.gameObject.SetActive(true);
            Panel_Score_Rhythm.GetComponent<UIPanelScore_HwMusic>().RefreshUI(_Score);
            this.gameObject.SetActive(false);
            Panel_PlayVideo_Music.gameObject.SetActive(false);
        }
        if (GameData.homeworkState == GameData.HomeworkState.Music)
        {
            Panel_Score_Music.gameObject.SetActive(true);
            Panel_Score_Music.GetComponent<UIPanelScore_HwMusic>().RefreshUI(_Score);
            this.gameObject.SetActive(false);
            Panel_PlayVideo_Music.gameObject.SetActive(false);
        }
    }
}
