/*
 * Builds one course row in a list: RefreshUI takes a LessonItem, shows its name, starts a
 * coroutine that fetches the course's child modules from the server and spawns one UILessonModule
 * per entry under Content_Module, and checks local storage to pick the row's look. A course counts
 * as downloaded when a folder named after its id exists under persistentDataPath. Btn_Download,
 * Btn_Stop and Btn_Del are swapped by the ChangeToBtn_* methods, each of which also sets
 * downloadState (PREPARE, ING or FINISH). ClickToDel removes the course folder and returns the row
 * to PREPARE, and ClickToStop does the same only while a download is in progress.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CourseItem : MonoBehaviour
{
    public Text Tx_Name;
    public Image Img_Bg;
    public Text Tx_Tips;
    public Button Btn_Download, Btn_Del, Btn_Stop;
    public int _id;
    public string _name;
    bool IsExist;
    public DownloadState downloadState;
    public Transform Content_Module;
    public GameObject LessonModule;
    
    internal void RefreshUI(LessonItem item)
    {
        _name = item.name;
        _id = item.id;
        Tx_Name.text = _name;
        // The module request runs as a coroutine, so FindCourse sets the button state straight
        // away, before any module arrives.
        StartCoroutine(GetLessonMoudleData(GameData.GetChildCourse + "id=" + _id));
        FindCourse(_id.ToString());
    }
    IEnumerator GetLessonMoudleData(string url)
    {
        Debuger.Log(url);
        WWW w = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request finishes, and only then are
        // error and text read.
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
            JsonData jd = JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {

                for (int i = 0; i < jd["detail"].Count; i++)
                {
                    // Entries whose type is "106" get no module and are left out of the edge
                    // trimming below.
                    if (jd["detail"][i]["type"].ToString().Equals("106"))
                    {
                        continue;
                    }

                    LessonModuleData lmd = new LessonModuleData();
                    GameObject obj = Instantiate(LessonModule);
                    lmd.Type = jd["detail"][i]["type"].ToString();
                    lmd.Id = jd["detail"][i]["id"].ToString();
                    lmd.Name = jd["detail"][i]["name"].ToString();
                    obj.SetActive(true);
                    // Spawned modules are appended in server order after any child already in
                    // Content_Module.
                    obj.transform.SetParent(Content_Module);
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.GetComponent<UILessonModule>().Init(lmd);
                }
                // Starts at child 1, not 0, so Content_Module is expected to hold a child ahead of
                // the spawned modules; with no module spawned there is nothing to trim.
                if (Content_Module.childCount > 1)
                {
                    // Example: one leading child plus three modules gives childCount 4, so child 1
                    // loses its left background and child 3 its right; with one module both calls
                    // hit the same child.
                    Content_Module.GetChild(1).GetComponent<UILessonModule>().HideLeftBg();
                    Content_Module.GetChild(Content_Module.childCount - 1).GetComponent<UILessonModule>().HideRightBg();
                }

            }
            else
            {
                Debuger.LogError(jd["description"].ToString());
            }
        }

    }
    
    /// <summary>
    /// Plain holder for the three string fields read from a "detail" entry and passed to
    /// UILessonModule.Init.
    /// </summary>
    public class LessonModuleData
    {
        public string Type, Id, Name;
    }
    void FindCourse(string LessonID)
    {
        // Example: id 135 gives persistentDataPath + "/135"; the folder existing is enough to show
        // the row as downloaded.
        string path = Application.persistentDataPath + "/" + LessonID;
        if (Directory.Exists(path))
        {
            Debuger.Log("课程存在");
            IsExist = true;
            Img_Bg.sprite = Resources.Load<Sprite>("Bg_DownLoadFinsh");
            ChangeToBtn_Del();
        }
        else
        {
            Debuger.Log("课程不存在");
            IsExist = false;
            Img_Bg.sprite = Resources.Load<Sprite>("Bg_DownLoad");
            Tx_Tips.gameObject.SetActive(false);
            ChangeToBtn_DownLoad();
        }
    }

    public void ChangeToFinsh()
    {
        Img_Bg.sprite = Resources.Load<Sprite>("Bg_DownLoadFinsh");
    }
    public void ChangeToPrepare()
    {
        Img_Bg.sprite = Resources.Load<Sprite>("Bg_DownLoad");
    }
    public void NoNodes()
    {
        // The row goes back to before the download (not downloading, Stop hidden), the tip in place
        // of its download button.
        ChangeToBtn_DownLoad();
        Btn_Download.gameObject.SetActive(false);
        Tx_Tips.gameObject.SetActive(true);
        Tx_Tips.text = "<color=#FF8000>抱歉，此课程暂无资源</color>";
    }
    public void ChangeToBtn_Stop()
    {
        downloadState = DownloadState.ING;
        // The download button stays active but turns fully transparent, so its components, such as
        // the DownLoadManager read in ClickToStop, stay reachable.
        Btn_Download.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Btn_Del.gameObject.SetActive(false);
        Btn_Stop.gameObject.SetActive(true);
    }
    public void ChangeToBtn_Del()
    {
        downloadState = DownloadState.FINISH;
        Btn_Download.gameObject.SetActive(false);
        Btn_Stop.gameObject.SetActive(false);
        Btn_Del.gameObject.SetActive(true);
    }
    public void ChangeToBtn_DownLoad()
    {
        downloadState = DownloadState.PREPARE;
        Btn_Del.gameObject.SetActive(false);
        Btn_Stop.gameObject.SetActive(false);
        Btn_Download.gameObject.SetActive(true);
        Btn_Download.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }
    public void ClickToDel()
    {
        // The folder persistentDataPath/_id must exist, because DirectoryInfo.GetDirectories
        // throws DirectoryNotFoundException otherwise.
        string path = Application.persistentDataPath + "/" + _id;
        DirectoryInfo direction = new DirectoryInfo(path);
        foreach (var a in direction.GetDirectories())
        {
            a.Delete(true);
        }
        foreach (var a in direction.GetFiles())
        {
            a.Delete();
        }

        // Subfolders and files are removed first, then the folder itself, recursively.
        direction.Delete(true);
       
        ChangeToPrepare();
        ChangeToBtn_DownLoad();
    }
    public void ClickToStop()
    {
        // Stop acts only during a download; in PREPARE or FINISH the click does nothing.
        if (downloadState == DownloadState.ING)
        {
            Btn_Download.gameObject.SetActive(false);
            // Turning the object off and on runs OnDisable and then OnEnable on its components.
            Btn_Download.gameObject.SetActive(true);
            Btn_Download.GetComponent<DownLoadManager>().Tx_DownTips.gameObject.SetActive(false);
            ClickToDel();
        }
    }

}
