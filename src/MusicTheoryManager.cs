/*
 * Runs a music theory quiz. Initialization takes "id,type" strings, shows the first question and
 * asks the server for the student's stored answer id for each question. sendMessage splits the
 * entry at QuestionNum and starts GetResources, which builds a QuestionInfo, stores the correct
 * answer and answer type, and hands it to RefeashUIQuestion to draw. Option buttons add themselves
 * to List_Choose and call JudgeAnswer once enough are picked. ClickToNext then loads the next
 * question or shows the percentage score. QuestionNum, the id lists and the picked answers are
 * static, so every instance shares them.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicTheoryManager : MonoBehaviour {
    public GameObject Panel_Loading;
    public Transform Panel_Question;
    public Transform Panel_Rhythm;
    public Transform Panel_Music;

    /// <summary>
    /// Number of questions in the current set, set by Initialization and passed to RefeashUI for
    /// the "n / count" label.
    /// </summary>
    public int QuestionCount;
    public Button Btn_Next;
    /// <summary>
    /// Names of the options picked so far for the current question, in click order. The option
    /// buttons reset it once it has been copied into List_chooseAnswer.
    /// </summary>
    public string chooseAnswer;

    /// <summary>
    /// Each entry has the form "id,type". Splitting on the comma gives the numeric id at index 0
    /// and the type at index 1.
    /// </summary>
    public static List<string> _List_QuestionID = new List<string>();
    /// <summary>
    /// "1" selects the text option panel; any other value selects the image panel. GetResources
    /// sets it and JudgeAnswer reads it.
    /// </summary>
    private string Answer_Type;
    /// <summary>
    /// Correct option letters, such as "A" or "AC". Its length is the number of picks the option
    /// buttons wait for before judging.
    /// </summary>
    public string Str_Answer;
    /// <summary>
    /// Shown under the correct answer by UIAnswerEx; an empty value hides that text.
    /// </summary>
    public string Str_AnswerEx;
    /// <summary>
    /// GetAnswerID adds ids in the order replies arrive, which need not match question order.
    /// </summary>
    public static List<int> _List_AnswerID=new List<int>();
    /// <summary>
    /// Zero-based index of the current question into _List_QuestionID.
    /// </summary>
    public static int QuestionNum = 0;
    public int Score;
    private List<int> List_TopicID = new List<int>();
    private List<string> List_TopicType = new List<string>();
    /// <summary>
    /// Picked option objects for the current question, in click order; sendMessage clears it for
    /// each new question.
    /// </summary>
    public List<GameObject> List_Choose = new List<GameObject>();
    /// <summary>
    /// One entry per judged question: the picked option names joined in click order, such as "CA".
    /// </summary>
    public static List<string> List_chooseAnswer=new List<string>();
    public Transform AnswerPanel_Text;
    public Transform AnswerPanel_Img;
    public Transform AnswerEx;
    public Transform Panel_Evaluate;

    #region 题库初始化
    /// <summary>
    /// Resets the counters and requests the first question before clearing the chosen options and
    /// answers, so the clear runs before that request's response can arrive.
    /// </summary>
    public void Initialization(List<string> List_QuestionID)
    {
        QuestionNum = 0;
        Score = 0;
        // The label is reset because ClickToNext changes it on the last question.
        Btn_Next.transform.GetChild(0).GetComponent<Text>().text = "下一题";
        _List_QuestionID = List_QuestionID;
        QuestionCount = List_QuestionID.Count;
        sendMessage(QuestionNum);
        List_Choose.Clear();
        List_chooseAnswer.Clear();
        _List_AnswerID.Clear();
        for (int i = 0; i < QuestionCount; i++) {
            // One answer request is sent per question, using the id part of the entry, so "12,3"
            // gives hid=12.
            int questionID = int.Parse(_List_QuestionID[i].Split(',')[0]);
            StartCoroutine(GetAnswerID(GameData.GetStuHomeworkAnswer + "sid=" + GameData.StudentMessage.ID
                                                                      + "&hid=" + questionID));
        }      
        GameData.ChangeButtonState(Btn_Next, true);
    }

    private IEnumerator GetAnswerID(string url) {
        WWW w = new WWW(url);
        Panel_Loading.SetActive(true);
        yield return w;
        Panel_Loading.SetActive(false);
        if (w.error != null) {
            Debuger.Log("错误:" + w.error);
        } else {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject (w.text);
            if (jd["code"].ToString().Equals("200")) {
                if (jd["detail"]!=null&&jd["detail"]["id"]!=null) {
                    int id = int.Parse(jd["detail"]["id"].ToString());
                    _List_AnswerID.Add(id);
                }
            } else{
                Debuger.LogError (jd ["description"].ToString ());
            }
        }
    }

    #endregion
    #region 发题
    /// <summary>
    /// Prepares question i and requests its content. It hides the explanation panel, drops the
    /// previous picks, then splits entry i, so "12,3" requests id=12&amp;type=3 from
    /// GameData.GetResources. i must be a valid index, and int.Parse throws if the id part is not
    /// numeric.
    /// </summary>
    public void sendMessage(int i)
    {
        AnswerEx.gameObject.SetActive(false);
        GameData.ChangeButtonState(Btn_Next, true);
        List_Choose.Clear();
        //重新分割出每道题的ID与类型
        int id = int.Parse(_List_QuestionID[i].Split(',')[0]);
        string type = _List_QuestionID[i].Split(',')[1];
        StartCoroutine(GetResources(GameData.GetResources + "id="
                                                           + id
                                                           + "&type="
                                 + type));
    }
    #endregion

    /// <summary>
    /// On a "200" reply, only the first entry of the detail array is used: its id and type are
    /// passed on to GetResources.
    /// </summary>
    public IEnumerator GetQuestion(string url) {
        WWW w = new WWW (url);    
        Panel_Loading.SetActive(true);
        yield return w;
        Panel_Loading.SetActive(false);
        if (w.error != null) {
            Debuger.Log ("错误:" + w.error);
        } else {
            Debuger.Log ("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject (w.text);
            if (jd ["code"].ToString ().Equals ("200")) {
                if (jd ["detail"] != null) {
                    int id = int.Parse (jd ["detail"] [0] ["id"].ToString ());
                    string type = jd ["detail"] [0] ["type"].ToString ();
                    StartCoroutine (GetResources (GameData.GetResources
                                                  + "id=" + id
                                                  + "&type=" + type));
                }
            } else {
                Debuger.LogError (jd ["description"].ToString ());
            }
        }
    }

    /// <summary>
    /// Turns one question reply, whose detail is a single object, into a QuestionInfo and draws it.
    /// Alongside Info, it copies the answer type and correct answer into Answer_Type and
    /// Str_Answer. The option buttons and JudgeAnswer rely on those fields, so they must be set
    /// before any option can be clicked.
    /// </summary>
    private IEnumerator GetResources(string url) {
        Debuger.Log(url);
        WWW w = new WWW(url);    
        Panel_Loading.SetActive(true);
        yield return w;
        Panel_Loading.SetActive(false);
        while (!w.isDone) {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null) {
            Debuger.Log ("错误:" + w.error);
        } else {
            Debuger.Log ("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject (w.text);
            if (jd ["code"].ToString ().Equals ("200")) {
				if (jd ["detail"] != null) {
					QuestionInfo Info = new QuestionInfo ();
					Info.List_answer.Clear ();
					Info.questionID = int.Parse (jd ["detail"] ["id"].ToString ());
					Info.answer_Type = jd ["detail"] ["answer_type"].ToString ();
					Answer_Type = Info.answer_Type;
					Info.content = jd ["detail"] ["name"].ToString ();
					Info.answer = jd ["detail"] ["answer"].ToString ();
                    Info.ogg_path= jd["detail"]["ogg_path"].ToString();
					Str_Answer = Info.answer;
                    // Options a to d are added in that order, each only if its guard passes. The
                    // position in List_answer, not the source letter, decides the name RefeashUI
                    // gives an option: if answer_b is skipped, answer_c becomes the second option
                    // and is named "B".
                    if (jd["detail"]["answer_a"]!=null&&!jd["detail"]["answer_a"].Equals(string.Empty)) {
                        Info.answer_A = jd["detail"]["answer_a"].ToString();
                    Info.List_answer.Add(Info.answer_A);
                    }
					if (jd ["detail"] ["answer_b"] != null&&!jd ["detail"] ["answer_b"].Equals(string.Empty)) {
						Info.answer_B = jd ["detail"] ["answer_b"].ToString ();
						Info.List_answer.Add (Info.answer_B);
					}
					if (jd ["detail"] ["answer_c"] != null&&!jd ["detail"] ["answer_c"].Equals(string.Empty)) {
						Info.answer_C = jd ["detail"] ["answer_c"].ToString ();
						Info.List_answer.Add (Info.answer_C);
					}
					if (jd ["detail"] ["answer_d"] != null&&!jd ["detail"] ["answer_d"].Equals(string.Empty)) {
						Info.answer_D = jd ["detail"] ["answer_d"].ToString ();
						Info.List_answer.Add (Info.answer_D);
					}
                    // QuestionNum is zero-based; RefeashUI adds one when it builds the counter
                    // text.
                    Panel_Question.GetComponent<RefeashUIQuestion>().RefeashUI(Info, QuestionCount, QuestionNum);
                }
            } else {
                Debuger.LogError(jd ["description"].ToString());
            }
        }
    }
    #region 判断答案正误

    /// <summary>
    /// Called once the number of picks equals Str_Answer's length. For multi-letter answers the
    /// picked names and the answer's letters are both put in order before they are compared, so
    /// answer "AC" is marked right for picks A then C and for C then A.
    /// </summary>
    public void JudgeAnswer() {
        // Multi-letter answers are compared as sorted strings; single-letter answers take the else
        // branch.
        if (Str_Answer.Length > 1) {
            string ChooseAnswer = string.Empty;
            List_Choose.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            for (int i = 0; i < List_Choose.Count; i++) {
                ChooseAnswer += List_Choose[i].name;
            }
            char[] answer = Str_Answer.ToCharArray();
            System.Array.Sort(answer);
            // Each pick name is one letter, and the pick count equals the answer length, so a
            // match found by IndexOf means the two strings are equal.
            if (ChooseAnswer.IndexOf(new string(answer)) >= 0) {
                Score++;
            }else {
                // On a wrong answer, every pick is turned red first, then every correct letter is
                // turned green, looked up by child name. A pick that was itself correct therefore
                // ends up green.
                for (int i = 0; i < List_Choose.Count; i++) {
                    if (Answer_Type.Equals("1")) {
                        List_Choose[i].GetComponent<UIAnswer_Text>().BeRed();
                    }else {
                        List_Choose[i].GetComponent<UIAnswer_Img>().BeRed();
                    }                   
                }
                char[] TrueAnswer = Str_Answer.ToCharArray();
                for (int i = 0; i < TrueAnswer.Length; i++) {
                    if (Answer_Type.Equals("1")) {
                        AnswerPanel_Text.FindChild(TrueAnswer[i].ToString()).GetComponent<UIAnswer_Text>().BeGreen();
                    }
                    else 
                    {
                        AnswerPanel_Img.FindChild(TrueAnswer[i].ToString()).GetComponent<UIAnswer_Img>().BeGreen();
                    }
                }
            }
        }else {
            // Only the first pick is compared: pick "B" against answer "C" turns B red and C
            // green.
            if (List_Choose[0].name != Str_Answer) {
                if (Answer_Type.Equals("1")) {
                    List_Choose[0].GetComponent<UIAnswer_Text>().BeRed();
                    AnswerPanel_Text.FindChild(Str_Answer).GetComponent<UIAnswer_Text>().BeGreen();
                } else {
                    List_Choose[0].GetComponent<UIAnswer_Img>().BeRed();
                    AnswerPanel_Img.FindChild(Str_Answer).GetComponent<UIAnswer_Img>().BeGreen();
                }     
            }else {
                Debuger.Log("正确");
                Score++;
            }
        }
        if (Answer_Type.Equals("1")) {
            // The loop starts at index 1, leaving child 0 alone, which matches RefeashUIQuestion
            // removing children only from index 1. Disabling the buttons prevents more picks until
            // the next question re-enables the options.
            for (int i = 1; i < AnswerPanel_Text.childCount; i++) {
                AnswerPanel_Text.GetChild(i).GetComponent<Button>().enabled = false;
            }
        }
        else {
            for (int i = 1; i < AnswerPanel_Img.childCount; i++)
            {
                AnswerPanel_Img.GetChild(i).GetComponent<Button>().enabled = false;
            }
        }
        GameData.ChangeButtonState(Btn_Next, false);
        AnswerEx.gameObject.SetActive(true);
        // UIAnswerEx shows the correct answer, turning a single letter into its solfege name.
        AnswerEx.GetComponent<UIAnswerEx>().RefeashUI(Str_Answer,Str_AnswerEx);
    }
    #endregion

    /// <summary>
    /// QuestionNum is advanced, then compared with the last index. With 5 questions, reaching 1 to
    /// 3 loads that question, and reaching 4 loads the last one and relabels and disables the
    /// button. A value past the last index shows the evaluation; with a single question, the first
    /// click goes straight there.
    /// </summary>
    public void ClickToNext()
    {
        QuestionNum++;
        if (QuestionNum<_List_QuestionID.Count-1) {
            sendMessage(QuestionNum);
        }else if(QuestionNum==_List_QuestionID.Count-1){
            sendMessage(QuestionNum);
            Btn_Next.transform.GetChild(0).GetComponent<Text>().text = "完成";
            Btn_Next.enabled = false;
        }else {
            // Percent correct from 0 to 100, e.g. 7 right out of 10 gives 70.
            float Result = (float)Score / (float)_List_QuestionID.Count * 100;
            // The cast truncates: 2 right out of 3 gives 66.67, stored as 66. ShowStar still
            // receives the unrounded value.
            UIPanelEvaluate.Score = (int)Result;
            Panel_Evaluate.gameObject.SetActive(true);
            Panel_Evaluate.GetComponent<UIPanelEvaluate>().ShowStar(Result);
        }
    }

    public void ClickToNext_ToRhythm()
    {
        // The evaluation is hidden and the rhythm panel shown, while this panel's own active state
        // is left as it is.
        Panel_Rhythm.gameObject.SetActive(true);
        Panel_Evaluate.gameObject.SetActive(false);
    }
    public void ClickToBack()
    {
        this.gameObject.SetActive(false);
    }
}
