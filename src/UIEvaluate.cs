/*
 * Star rating panel. ShowStar records the score, colours the first i of five stars white and the
 * rest black, and picks a matching message. ClickToNext sends the score, hides this panel and
 * opens a fresh playing panel under the Canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class UIEvaluate : MonoBehaviour
{
    public Transform Panel_Star;
    public Text text_Evaluate;
    private int Score;
    public GameObject Panel_Playing;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Valid values run from 0 to 5, and Panel_Star needs five children. A value outside that range
    /// makes GetChild go out of range; for example, 6 asks for child 5.
    /// </summary>
    public void ShowStar(int i)
    {
        Score = i;
        Debuger.Log("星星2" + Score);
        for (int j = 0; j < i; j++)
        {
            Panel_Star.GetChild(j).gameObject.SetActive(true);
            Panel_Star.GetChild(j).GetComponent<Image>().color = new Color(1, 1, 1);
        }
        // This counts down to i+1, so i = 3 darkens children 4 and 3.
        for (int j = 5; j > i; j--)
        {
            Panel_Star.GetChild(j - 1).gameObject.SetActive(true);
            float x = 0;
            Panel_Star.GetChild(j - 1).GetComponent<Image>().color = new Color(x, x, x);
        }
        switch (i)
        {
            case 0:
                text_Evaluate.text = "弹的好差，继续加油"; break;
            case 1:
                text_Evaluate.text = "弹的一般，继续加油！"; break;
            case 2:
                text_Evaluate.text = "弹的能听，继续加油！"; break;
            case 3:
                text_Evaluate.text = "弹的不错，继续加油！"; break;
            case 4:
                text_Evaluate.text = "弹的真好，继续加油！"; break;
            case 5:
                text_Evaluate.text = "弹的完美，继续保持！"; break;
            // Any other value leaves the previous message text unchanged.
            default:
                {
                    break;
                }
        }
    }

    public void ClickToNext()
    {
        // The score is appended to the base URL as text, so 4 adds "4".
        StartCoroutine(SendScore(GameData.InterQZ + Score.ToString()));
        this.gameObject.SetActive(false);
        GameObject panel = Instantiate(Panel_Playing);
        // The panel goes under the object named Canvas, and zero local position with unit scale
        // centres it on that parent at natural size.
        panel.transform.SetParent(GameObject.Find("Canvas").transform);
        panel.SetActive(true);
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        panel.GetComponent<UIPanelPlaying>().Initaization(2);
    }

    IEnumerator SendScore(string url)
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

            // The result is only logged; nothing on screen changes either way.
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
}
