/*
 * Runs a quiz over UImusicTheory.questionInfo one question at a time, indexed by the static num.
 * RefreshUI resets the ticks, colours and explanation. It then fills either the single-answer
 * panel (01) or the multi-answer panel (02), chosen by how many letters the correct answer has,
 * and starts loading any pictures. The toggle handlers ClickToToggle01 and ClickToToggle02 collect
 * the ticked letters. Once as many are ticked as the answer has letters, the handler shows the
 * explanation, grades the picks with IsOK and disables the toggles. ClickToNext advances num and,
 * after the last question, turns Score into a star rating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;   

public class UIQuestionPanel : MonoBehaviour
{
    /// <summary>
    /// Index of the current question. It is static, so it survives this panel being disabled or
    /// recreated and is shared by every instance; it goes back to 0 only after the last question.
    /// </summary>
    public static int num = 0;
    public Text questionNum;
    public Text questionText;
    public Transform AnswerPanel01;
    public Text answer_A01;
    public Text answer_B01;
    public Text answer_C01;
    public Text answer_D01;
    public Transform AnswerPanel02;
    public Text answer_A02;
    public Text answer_B02;
    public Text answer_C02;
    public Text answer_D02;
    public Text answerEx; 

    /// <summary>
    /// Set once the current question has been graded, so the toggle handlers cannot grade it twice;
    /// RefreshUI clears it.
    /// </summary>
    private bool IsOpen;

    public Transform ImagePanel;
    public Image Img_0;
    public Image Img_1;
    public Image Img_2;
    public Image Img_3;

    public  Button Btn_Next;

    public UIPanelMusicTheory UImusicTheory;
    /// <summary>
    /// Letters "A" to "D" currently ticked for this question, kept free of duplicates by IndexOf
    /// checks.
    /// </summary>
    List<string> answerList = new List<string>();
    List<Text> answerTextList = new List<Text>();

    private int ansCount;
    /// <summary>
    /// Correct option letters for the current question, such as "AC"; ansCount is its length and
    /// decides both the panel shown and how many ticks trigger grading.
    /// </summary>
    private string ans; 
    private int isImg;
  
    /// <summary>
    /// Starts at one point per question and loses one point per wrong pick, so it can fall below
    /// zero; GetScore later replaces it with a 0 to 5 star count.
    /// </summary>
    public static int Score;  
    public GameObject EvaluatePanel;
     
    /// <summary>
    /// Runs only once; later runs of the quiz reset num and Score in ClickToNext instead.
    /// </summary>
    void Start()
    {
        Score = int.Parse(UImusicTheory.questionInfo.Count.ToString());
        Debuger.Log("当前分数：" + Score);
        RefreshUI();
    }


    public  void RefreshUI()
    {
        answerEx.gameObject.SetActive(false);
        IsOpen = false;

        GameData.ChangeButtonState(Btn_Next, true);

        // Unticking runs before answerList is cleared and before the toggles are re-enabled, so
        // the new question starts with no picks.
        ToggleClear();

        answerList.Clear();
        Debuger.Log("是否刷新答题list：" + answerList.Count);
        // Undoes the green and red marks that IsOK left on the previous question.
        RefreshAnsColor();
        ToggleOpen();

        // The question list and the inner answers list are both indexed with num.
        ans = UImusicTheory.questionInfo[num].answers[num];
        Debuger.Log("正确答案:" + ans);
        questionNum.text = (num + 1) + " / " + UImusicTheory.questionInfo.Count;
        questionText.text = UImusicTheory.questionInfo[num].question[num].ToString();
        // The nested Text two levels under each label is given the same string; the same is done
        // for every option and for the explanation.
        questionText.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = questionText.text;
        ansCount = ans.Length;

        // Example: ans "AC" gives ansCount 2, so multi-answer panel 02 is shown; ans "B" gives 1,
        // so panel 01 is shown.
        if (ansCount > 1)
        {
            AnswerPanel02.gameObject.SetActive(true);
            AnswerPanel01.gameObject.SetActive(false);
            ShowQuestion02();
        }
        else
        {
            AnswerPanel01.gameObject.SetActive(true);
            AnswerPanel02.gameObject.SetActive(false);
            ShowQuestion01();
        } 
        // A flag of zero or less shows the picture panel and loads the pictures; any positive
        // value hides the panel.
        isImg=int.Parse(UImusicTheory.questionInfo[num].isImage[num].ToString());
        if (isImg > 0)
        {
            ImagePanel.gameObject.SetActive(false);
        }
        else
        { ImagePanel.gameObject.SetActive(true);
            ShowImage();
        }
    }
    void RefreshAnsColor()
    {
        // Both panels are reset whichever one is visible; each option's label is found under its
        // child named "Image".
        for (int i = 0; i < AnswerPanel02.childCount; i++)
        {
            AnswerPanel02.GetChild(i).FindChild("Image").GetChild(0).GetComponent<Text>().color = Color.black;
        }
        for (int i = 0; i < AnswerPanel01.childCount; i++)
        {
            AnswerPanel01.GetChild(i).FindChild("Image").GetChild(0).GetComponent<Text>().color = Color.black;
        }
    }


    void ShowImage()
    {
        // Picture URLs come from the same num-indexed lists as the question text.
        string img_0 = UImusicTheory.questionInfo[num].Img_0[num].ToString();
        string img_1 = UImusicTheory.questionInfo[num].Img_1[num].ToString();
        string img_2 = UImusicTheory.questionInfo[num].Img_2[num].ToString();
        string img_3 = UImusicTheory.questionInfo[num].Img_3[num].ToString();
        StartCoroutine(WWWImage(img_0, img_1, img_2, img_3));

       
       
    }

    /// <summary>
    /// Loads the four pictures one after another, so a slow first URL delays the rest. A URL equal
    /// to GameData.InterQZ or "0" means that slot has no picture, and its previous sprite is
    /// cleared.
    /// </summary>
    IEnumerator WWWImage(string url0,string url1,string url2,string url3)
    {
        WWW w0 = new WWW(url0);

        yield return w0;
        if (w0.isDone)
        {
            if (url0 != GameData.InterQZ&&url0!="0")
            {
                Texture2D tex = w0.texture;
                // The sprite covers the whole downloaded texture, and its pivot sits at the
                // bottom-left corner.
                Img_0.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
               
            }
            else
            {
                Img_0.sprite = null;
                Debuger.Log("无图片！");
            }
          
        }
        else
        {
            Debuger.Log("Loading..");
        }
        WWW w1 = new WWW(url1);
        yield return w1;
        if (w1.isDone)
        {
            if (url1 != GameData.InterQZ && url1 != "0")
            {
                Texture2D tex = w1.texture;
                Img_1.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);

            }
            else
            {
                Img_1.sprite = null;
                Debuger.Log("无图片！");
            }

        }
        else
        {
            Debuger.Log("Loading..");
        }
        WWW w2 = new WWW(url2);
        yield return w2;
        if (w2.isDone)
        {
            if (url2 != GameData.InterQZ && url2 != "0")
            {
                Texture2D tex = w2.texture;
                Img_2.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);

            }
            else
            {
                Img_2.sprite = null;
                Debuger.Log("无图片！");
            }

        }
        else
        {
            Debuger.Log("Loading..");
        }
        WWW w3 = new WWW(url3);
        yield return w3;
        if (w3.isDone)
        {
            if (url3 != GameData.InterQZ && url3 != "0")
            {
                Texture2D tex = w3.texture;
                Img_3.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);

            }
            else
            {
                Img_3.sprite = null;
                Debuger.Log("无图片！");
            }

        }
        else
        {
            Debuger.Log("Loading..");
        }
    }

    /// <summary>
    /// Called by the toggle handlers once enough options are ticked. IsOpen is set before grading,
    /// so a further toggle change cannot reach this method again for the same question.
    /// </summary>
    void ShowAnsEx()
    {
        answerEx.gameObject.SetActive(true);
      
        IsOpen = true;
        answerEx.text = UImusicTheory.questionInfo[num].answerEx[num].ToString();
        answerEx.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answerEx.text;
        Btn_Next.enabled = true;
        IsOK();
    }
     
    /// <summary>
    /// Walks the correct letters and the picks with the same index i, so it relies on answerList
    /// having no more entries than ans has letters. A correct letter that was not picked turns
    /// green, and a pick that is not in ans turns red and costs one point; correct picks keep black
    /// text. Example: ans "AC" with picks ["A","B"]: at i=1, 'C' is unpicked and turns green, and
    /// "B" is wrong, turns red and lowers Score by one.
    /// </summary>
    void IsOK()
    {
        for (int i = 0; i < answerList.Count; i++)
        {
            if (answerList.IndexOf(ans[i].ToString()) < 0)
            {
                Debuger.Log("正确选项:" + ans[i]);
                if (ans.Length > 1)
                {
                    // Option objects are found by their letter name under the visible panel, and
                    // ans.Length decides which panel that is.
                    AnswerPanel02.FindChild(ans[i].ToString()).transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.green; 
                }
                else
                {
                    AnswerPanel01.FindChild(ans[i].ToString()).transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.green; 
                }
            } 

            if (ans.ToString().IndexOf(answerList[i]) < 0)
            {
                Debuger.Log("错误选项:" + answerList[i]);
                Score--;
                Debuger.Log("减少分数为：" + Score);
                if (ans.Length > 1)
                {
                    AnswerPanel02.FindChild(answerList[i].ToString()).transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.red;

                }
                else
                {
                    AnswerPanel01.FindChild(answerList[i].ToString()).transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.red; 
                }
            } 
        }
    }

  /// <summary>
  /// Requests url with a GET and reads the JSON reply. A "code" of 200 is logged as success, any
  /// other code logs the reply's "description", and a network error is only logged.
  /// </summary>
  IEnumerator SendMissQuestionNum(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone)
        {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.Log("错误:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);

            JsonData jd = JsonMapper.ToObject(w.text);
            // LitJson's ToString gives "200" whether the field arrives as a number or as a string.
            if (jd["code"].ToString().Equals("200"))
            {
                Debuger.Log("分数上传成功");
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        } 
    }
     
   /// <summary>
   /// Fills the four single-answer labels from the current question; ShowQuestion02 does the same
   /// for the multi-answer panel.
   /// </summary>
   private void ShowQuestion01()
    {
        answer_A01.text = UImusicTheory.questionInfo[num].answer_A[num].ToString();
        answer_A01.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_A01.text;
        answer_B01.text = UImusicTheory.questionInfo[num].answer_B[num].ToString();
        answer_B01.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_B01.text;
        answer_C01.text = UImusicTheory.questionInfo[num].answer_C[num].ToString();
        answer_C01.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_C01.text;
        answer_D01.text = UImusicTheory.questionInfo[num].answer_D[num].ToString();
        answer_D01.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_D01.text;
    }

   private void ShowQuestion02()
   {
       answer_A02.text = UImusicTheory.questionInfo[num].answer_A[num].ToString();
       answer_A02.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_A02.text;
       answer_B02.text = UImusicTheory.questionInfo[num].answer_B[num].ToString();
       answer_B02.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_B02.text;
       answer_C02.text = UImusicTheory.questionInfo[num].answer_C[num].ToString();
       answer_C02.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_C02.text;
       answer_D02.text = UImusicTheory.questionInfo[num].answer_D[num].ToString();
       answer_D02.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = answer_D02.text;
    }
   /// <summary>
   /// Handler for the single-answer panel. Ticked letters are added but unticked ones are never
   /// removed, so with ansCount 1 the first tick grades the question at once. After grading IsOpen
   /// is true, so further ticks do nothing.
   /// </summary>
   public void ClickToToggle01()
   {
       
       if (answer_A01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn == true)
       {
           if (answerList.IndexOf("A") < 0)
           {
               answerList.Add("A");
           }
       }
       if (answer_B01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn == true)
       {
           if (answerList.IndexOf("B") < 0)
           {
               answerList.Add("B");
           }
       }
       if (answer_C01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn == true)
       {
           if (answerList.IndexOf("C") < 0)
           {
               answerList.Add("C");
           }
       }
       if (answer_D01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn == true)
       {
           if (answerList.IndexOf("D") < 0)
           {
               answerList.Add("D");
           }
       }
       Debuger.Log("已选答案数：" + answerList.Count + ",正确答案数：" + ansCount);
       if (answerList.Count >= ansCount && IsOpen == false)
       {
           ShowAnsEx();
           ToggleEnable();
       } 
   }
   /// <summary>
   /// Handler for the multi-answer panel. answerList is kept in step with the ticks by adding
   /// ticked letters and removing unticked ones, so picks can change until the count reaches
   /// ansCount. Example: with ans "ABD", grading fires on the third tick; ticking A and B and then
   /// unticking B leaves one pick and no grading.
   /// </summary>
   public void ClickToToggle02()
   {
       if (answer_A02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn)
       {
           if (answerList.IndexOf("A") < 0)
           {
               answerList.Add("A");
           }
       }
       else
       {
           if (answerList.IndexOf("A") > -1)
           {
               answerList.Remove("A");
           }
       }
       
       if (answer_B02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn)
       {
           if (answerList.IndexOf("B") < 0)
           {
               answerList.Add("B");
           }
       }
       else
       {
           if (answerList.IndexOf("B") > -1)
           {
               answerList.Remove("B");
           }
       }
       
       if (answer_C02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn)
       {
           if (answerList.IndexOf("C") < 0)
           {
               answerList.Add("C");
           }
       }
        else
       {
           if (answerList.IndexOf("C") > -1)
           {
               answerList.Remove("C");
           }
       }
       
       if (answer_D02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn)
       {
           if (answerList.IndexOf("D") < 0)
           {
               answerList.Add("D");
           }
       }
       else
       {
           if (answerList.IndexOf("D") > -1)
           {
               answerList.Remove("D");
           }
       }
       Debuger.Log("已选答案数：" + answerList.Count + ",正确答案数：" + ansCount);
       if (answerList.Count >= ansCount && IsOpen == false)
       {
           ShowAnsEx();
           ToggleEnable();
       }
      
   }

   /// <summary>
   /// Re-enables all eight toggle components in both panels so the next question can be answered.
   /// </summary>
   void ToggleOpen()
   {
       answer_A01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_B01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_C01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_D01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;

       answer_A02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_B02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_C02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
       answer_D02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = true;
   }
   /// <summary>
   /// Disables all eight toggle components so the picks shown after grading cannot be changed.
   /// </summary>
   void ToggleEnable()
   {
       answer_A01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_B01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_C01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_D01.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;

       answer_A02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_B02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_C02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
       answer_D02.transform.FindChild("Toggle").GetComponent<Toggle>().enabled = false;
   }
   /// <summary>
   /// Unticks all eight toggles in both panels, whichever panel is visible.
   /// </summary>
   void ToggleClear()
   {
       answer_A01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_B01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_C01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_D01.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;

       answer_A02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_B02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_C02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
       answer_D02.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
   }
   /// <summary>
   /// Moves to the next question; past the last one it shows the rating and sets the panel back to
   /// question 1 with full marks for the next run.
   /// </summary>
   public void ClickToNext()
   {
       num++;
       Debuger.Log(num+"      "+UImusicTheory.questionInfo.Count);
       if (num >= UImusicTheory.questionInfo.Count)
       {
           Debuger.Log("答题完成");
           // GetScore reads the points that remain, so it must run before Score is reset to full
           // marks below.
           GetScore();
           num = 0;
           Score = UImusicTheory.questionInfo.Count;
           transform.FindChild("Btn_Next").transform.GetChild(0).GetComponent<Text>().text = "下一题";
           RefreshUI();
           return;
       }
       else
       {
           // The button shows the finishing label only while the last question is on screen; after
           // the wrap-around above it returns to the next-question label.
           if (num < UImusicTheory.questionInfo.Count-1)
           {
               transform.FindChild("Btn_Next").transform.GetChild(0).GetComponent<Text>().text = "下一题";
           }
           else
           {
               transform.FindChild("Btn_Next").transform.GetChild(0).GetComponent<Text>().text = "完成";
           }
           RefreshUI();
       } 
   }

   /// <summary>
   /// Maps the share of points kept to 0 to 5 stars using strict lower bounds. With 4 questions,
   /// Score 4 gives 1.0 and 5 stars; Score 3 gives 0.75, which is not above 0.75, so 3 stars; zero
   /// or a negative score gives 0.
   /// </summary>
   void GetScore()
   {
       float s = Score / (float)UImusicTheory.questionInfo.Count;
       if (s >= 1)
       {
           Score = 5;
       } 
       else if (s > 0.75f)
       {
           Score = 4;
       }
       else if (s > 0.5f)
       {
           Score = 3;
       }
       else if (s > 0.25f)
       {
           Score = 2;
       }
       else if (s > 0)
       {
           Score = 1;
       }
       else
       {
           Score = 0;
       }
       // The star count is left in Score and passed to the UIEvaluate component on EvaluatePanel.
       EvaluatePanel.SetActive(true);
       EvaluatePanel.GetComponent<UIEvaluate>().ShowStar(Score);
   }
}
