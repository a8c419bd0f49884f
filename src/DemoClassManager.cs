/*
 * Drives the demo-lesson screen: on Start it fetches the lesson list from the server, parses the
 * JSON, and creates one list entry per lesson under one of four level containers. Each thumbnail
 * loads in its own coroutine. Clicking an entry copies its stored video address, title, knowledge
 * text and teacher name into the player panel, reloads the video and starts playback after a short
 * delay. The static _instance is assigned in Start, so it stays unset until this component's Start
 * has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class DemoClassManager : MonoBehaviour
{
    public Transform panel_DemoClass;
    public Transform panel_Select;
    public Transform panel_PlayDemo;
    public Transform panel_HomePage;
    public static DemoClassManager _instance;
    public Transform Content_Level1;
    public Transform Content_Level2;
    public Transform Content_Level3;
    public Transform Content_Level4;
    public GameObject prefab;
    public Slider slider_Sound;
    public RawImage playImage;
    public Text Text_PlayDemoName;
    public Text Text_Knowledge;
    public Text TeacherName;
    /// <summary>
    /// Set by OnItemClick from the clicked entry and read by GetTeacherInfo; it stays null until an
    /// entry has been clicked.
    /// </summary>
    string name_teacher;
    public Image Image_Teacher;
    public TeacherInfoPanel teacherInfoPanel;
    System.Collections.Generic.List<DemoClass> demoList = new System.Collections.Generic.List<DemoClass>();

	void Start ()
    {
        _instance = this;
        UpdateItems(GameData.InterDemoClass);
	}
	
	void Update () {
	
	}

    public void OnItemClick(Button btn)
    {
        panel_Select.gameObject.SetActive(false);
        panel_PlayDemo.gameObject.SetActive(true);

        // Every value shown in the player comes from the DemoClassItem that AddItem filled on the
        // clicked entry's GameObject.
        playImage.GetComponent<MediaPlayerCtrl>().m_strFileName = btn.GetComponent<DemoClassItem>().vidioUrl;
        Text_PlayDemoName.text = btn.GetComponent<DemoClassItem>().txt_Name.text;
        Text_Knowledge.text = btn.GetComponent<DemoClassItem>().Knowledge;
        TeacherName.text = btn.GetComponent<DemoClassItem>().teacherName;
        name_teacher = btn.GetComponent<DemoClassItem>().teacherName;

        // UnLoad runs before Load so the player drops the clip from an earlier click before taking
        // the new address.
        playImage.GetComponent<MediaPlayerCtrl>().UnLoad();
        playImage.GetComponent<MediaPlayerCtrl>().Load(btn.GetComponent<DemoClassItem>().vidioUrl);

        // Invoke looks the method up by its name string, so renaming PlayVideo without updating
        // this text stops playback from starting, with no compile error.
        Invoke("PlayVideo", 0.5f);
    }

    void PlayVideo()
    {
        playImage.GetComponent<MediaPlayerCtrl>().Play();
    }

    public void Onbtn_PlayBackClick()
    {
        playImage.GetComponent<MediaPlayerCtrl>().Stop();
        playImage.GetComponent<MediaPlayerCtrl>().UnLoad();
        panel_Select.gameObject.SetActive(true);
        panel_PlayDemo.gameObject.SetActive(false);
    }

    public void Onbtn_DemoClassBackClick()
    {
        panel_HomePage.gameObject.SetActive(true);
        panel_DemoClass.gameObject.SetActive(false);
    }

    public void Onbtn_SoundClick()
    {
        if (slider_Sound.gameObject.activeSelf)
        {
            slider_Sound.gameObject.SetActive(false);
        }
        else
        {
            slider_Sound.gameObject.SetActive(true);
        }
    }

    public void OnPlayClick()
    {

    }

    public void UpdateItems(string url)
    {
        // GameData.InterDemoClass ends with '?', so this yields a query of p=1, and only that one
        // page is requested.
        StartCoroutine(CheckInternetMethod(url + "p=1"));
    }

    public IEnumerator CheckInternetMethod(string url)
    {
        WWW w = new WWW(url);
        yield return w;

        // On a network or HTTP error only a log line is written and no items are created.
        if (w.error != null)
        {
            Debuger.Log("错误:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);
            Debuger.Log(jd["detail"]["list"].Count);

            for (int i = 0; i < jd["detail"]["list"].Count; i++)
            {
                DemoClass item = new DemoClass();
                // Concatenating with string.Empty turns each JsonData value into its text form so
                // it can be compared and stored as a string.
                item.author = jd["detail"]["list"][i]["author"] + string.Empty;
                item.imgUrl = jd["detail"]["list"][i]["pic_path"] + string.Empty;
                item.name = jd["detail"]["list"][i]["name"] + string.Empty;
                // An empty know_point falls back to a fixed placeholder text, so the knowledge
                // field is never blank.
                if ((jd["detail"]["list"][i]["know_point"] + string.Empty) != string.Empty)
                {
                    item.Knowledge = jd["detail"]["list"][i]["know_point"] + string.Empty;
                }
                else
                {
                    item.Knowledge = "无";
                }
                item.videoUrl = GameData.InterVideoCourse + jd["detail"]["list"][i]["path"] + string.Empty;
                // An empty like_number gives 0; any other text goes through int.Parse, which
                // throws on text that is not an integer and ends this coroutine before later
                // entries are added.
                if ((jd["detail"]["list"][i]["like_number"] + string.Empty) != string.Empty)
                {
                    item.zan = int.Parse(jd["detail"]["list"][i]["like_number"] + string.Empty);
                }
                else
                {
                    item.zan = 0;
                }

                // The type field selects the container: "1" to "4" map to Content_Level1 to
                // Content_Level4, and any other value is logged and the lesson is not shown.
                switch (jd["detail"]["list"][i]["type"] + string.Empty)
                {
                    case "1":
                        AddItem(item, Content_Level1);
                        break;
                    case "2":
                        AddItem(item, Content_Level2);
                        break;
                    case "3":
                        AddItem(item, Content_Level3);
                        break;
                    case "4":
                        AddItem(item, Content_Level4);
                        break;
                    default:
                        Debuger.Log("LeveleIndex error!");
                        break;
                }
            }
        }
    }

    void AddItem(DemoClass item, Transform Content)
    {
        // Each entry is a fresh copy of prefab; the DemoClassItem fields set below are what
        // OnItemClick later reads back.
        GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(Content);
        go.SetActive(true);
        // Scale is reset after SetParent because reparenting keeps the world transform, which can
        // leave a local scale other than one under a scaled canvas.
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        go.GetComponent<DemoClassItem>().txt_Name.text = item.name;
        go.GetComponent<DemoClassItem>().vidioUrl = item.videoUrl;
        go.GetComponent<DemoClassItem>().Knowledge = item.Knowledge;
        go.GetComponent<DemoClassItem>().txt_LikeNum.text = item.zan + string.Empty;
        go.GetComponent<DemoClassItem>().teacherName = item.author;
        // The thumbnail arrives later in its own coroutine, so the entry appears first with the
        // prefab's picture.
        StartCoroutine(WWWImage(go, GameData.InterQZ + item.imgUrl));
    }

    public IEnumerator WWWImage(GameObject go, string url)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.isDone)
        {
            // url equals InterQZ exactly when the lesson's pic_path was empty; for example,
            // pic_path "" gives url == InterQZ and the picture is left as it is.
            if (url != GameData.InterQZ)
            {
                Texture2D tex = w.texture;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // (Vector2.zero).
                go.GetComponent<DemoClassItem>().image_Pic.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
        }
    }

    public void GetTeacherInfo()
    {
        teacherInfoPanel.Initialization(name_teacher);
    }
}
