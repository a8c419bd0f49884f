/*
 * Draws one quiz question. RefeashUI writes the counter and question text and shows the text or
 * the image option panel according to answer_Type. It rebuilds the option objects from the answer
 * list and starts loading the question's sound. Options are cloned from template objects, named A
 * to E by position and labelled Do: to So:. Image options then load their pictures, and the
 * question audio plays as soon as it arrives.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RefeashUIQuestion : MonoBehaviour
{
    public Transform Panel_Answer_Text;
    public Transform Panel_Answer_Img;
    public Text Text_QuestionCount;
    public AudioSource Sound;
    public Text Text_QuestionContent;
    public GameObject Answer_Text;
    public GameObject Answer_Img;

    private string[] option = new string[] { "Do:","Re:", "Mi:", "Fa:", "So:"};
    private string[] ChooesName = new string[] { "A", "B", "C", "D", "E"};

    public void RefeashUI(QuestionInfo Info, int Count, int Num)
    {
        // Num is zero-based, so Num 0 with Count 10 shows "1 / 10".
        Text_QuestionCount.text = (Num + 1) + " / " + Count.ToString();
        Text_QuestionContent.text = Info.content;
        // The first child of the content Text is given the same string.
        Text_QuestionContent.transform.GetChild(0).GetComponent<Text>().text = Info.content;
        if (Info.answer_Type.Equals("1"))
        {
            Panel_Answer_Text.gameObject.SetActive(true);
            Panel_Answer_Img.gameObject.SetActive(false);
            LoadAnswerText(Info.List_answer);
        }else
        {
            Panel_Answer_Img.gameObject.SetActive(true);
            Panel_Answer_Text.gameObject.SetActive(false);
            LoadAnswerImg(Info.List_answer);
        }
        // The sound URL is GameData.InterVideoCourse followed by ogg_path; image options use the
        // same prefix.
        StartCoroutine(LoadSound(GameData.InterVideoCourse + Info.ogg_path));
    }

    private IEnumerator LoadSound(string url) {
        Debuger.Log(url);
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone) {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null) {
            Debuger.Log("错误:" + w.error);
        } else {
            Debuger.Log(w.text);
            // The new clip replaces any earlier one and starts playing at once.
            Sound.clip = w.audioClip;
            Sound.Play();
        }
    }

    void LoadAnswerText(List<string> list_answer)
    {
        // Child 0 is kept and every later child is destroyed. Destroy takes effect at the end of
        // the frame, so childCount does not shrink during this loop.
        if (Panel_Answer_Text.childCount > 1)
        {
            for (int i = 1; i < Panel_Answer_Text.childCount; i++)
            {
                Destroy(Panel_Answer_Text.GetChild(i).gameObject);
            }
        }
        // ChooesName and option have five entries each, so i must stay below 5.
        for (int i = 0; i < list_answer.Count; i++)
        {
            GameObject choose_text=Instantiate(Answer_Text);
            choose_text.transform.SetParent(Panel_Answer_Text);
            choose_text.transform.localScale = Vector3.one;
            choose_text.transform.localPosition = Vector3.zero;
            // This name is what the option buttons append to chooseAnswer, and what JudgeAnswer
            // compares and looks up with FindChild.
            choose_text.name = ChooesName[i];
            choose_text.SetActive(true);
            choose_text.transform.GetChild(0).GetComponent<Text>().text = option[i];
            choose_text.transform.GetChild(1).GetComponent<Text>().text = list_answer[i];

        }
    }
    void LoadAnswerImg(List<string> list_answer)
    {
        if (Panel_Answer_Img.childCount > 1)
        {
            for (int i = 1; i < Panel_Answer_Img.childCount; i++)
            {
                Destroy(Panel_Answer_Img.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < list_answer.Count; i++)
        {
            GameObject choose_img = Instantiate(Answer_Img);
            choose_img.transform.SetParent(Panel_Answer_Img);
            choose_img.transform.localScale = Vector3.one;
            choose_img.transform.localPosition = Vector3.zero;
            choose_img.name = ChooesName[i];
            choose_img.SetActive(true);
            choose_img.transform.GetChild(0).GetComponent<Text>().text = option[i];
            // Each option starts its own picture request. Pictures may arrive in any order, but
            // each is written only into its own clone.
            StartCoroutine(GetAnswerImg(choose_img,GameData.InterVideoCourse + list_answer[i]));
        }
    }

    /// <summary>
    /// The clone must have an Image at GetChild(1).GetChild(0). On error, only a log line is
    /// written and the picture stays unchanged.
    /// </summary>
    private IEnumerator GetAnswerImg(GameObject go, string url)
    {
        WWW w = new WWW(url);    
        yield return w;
        while (!w.isDone) {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null) {
            Debuger.Log("Error:" + w.error);
        } else {
            Texture2D tex = w.texture;
            go.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
    }
}
