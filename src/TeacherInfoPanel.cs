/*
 * Fills a teacher detail panel. Initialization shows the name, then fetches details by appending
 * the name to a base URL and, when the reply code is 200, writes the graduation and job text into
 * Intro. ShowMoreClasses clones a class item under ClassPanel and loads its picture in a separate
 * coroutine, which turns the downloaded texture into a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

public class TeacherInfoPanel : MonoBehaviour
{
    public Text TeacherName;
    public Text ClassesCount;
    public Text Intro;
    public Text Achievement;
    public Transform ClassPanel;
    public GameObject VideoItem;

    public void Initialization(string teacherName)
    {
        TeacherName.text = teacherName;
        StartCoroutine(GetMoreTeacherInfo(GameData.TeacherInfo + teacherName));
    }

    IEnumerator GetMoreTeacherInfo(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        while (!w.isDone)
        {
            Debuger.Log("zhengzai jiazai ");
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

            if (jd["code"].ToString().Equals("200"))
            {
                if (jd["detail"] != null)
                {
                    // Only Intro is filled here; ClassesCount and Achievement are left unchanged.
                    Intro.text = "毕业于" + jd["detail"]["graduated"].ToString() + "," + jd["detail"]["job"].ToString();
                }
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
    }

    private void ShowMoreClasses(string className,string imgUrl)
    {
        GameObject go = Instantiate(VideoItem);
        // SetParent keeps the world transform, so localScale is reset to one afterwards to give
        // the clone its natural size inside ClassPanel.
        go.transform.SetParent(ClassPanel);
        go.SetActive(true);
        go.transform.localScale = Vector3.one;
        StartCoroutine(WWWImage(go, GameData.InterQZ + imgUrl));
    }

    IEnumerator WWWImage(GameObject go,string url)//图片Item
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.isDone)
        {
            // The URL equals the bare base only when imgUrl was empty or null, and then the item
            // is logged instead of given a sprite.
            if (url != GameData.InterQZ)
            {
                Texture2D tex = w.texture;
                // The sprite covers the whole texture with its pivot at the bottom-left corner.
                go.GetComponent<DemoClassItem>().image_Pic.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            else
            {
                Debuger.Log("无图片！");
            }
        }
        else
        {
            Debuger.Log("asd");
        }
    }

    public void ClickToMore()
    {
    
    }

    /// <summary>
    /// Plain data holders for a class entry's name and image path.
    /// </summary>
    public class videoItem
    {
        public string className;
        public string imgUrl;
    }

    public class teacherInfo
    {
        public string intro;
        public string achievement;
    }
}
