/*
 * Test panel whose public Btn_* handlers each run one action by hand. They send values through
 * Client.sendMes, copy a demo video from StreamingAssets to persistentDataPath, play or stop clips
 * through the VideoPlay on Panel_PlayVideo's first child, run FindFileManager searches for fixed
 * lesson ids, and spawn flash prefabs next to this object. Btn_12 posts score and play data from
 * GameData to a server URL through the SendMeg coroutine. Most handlers set the GameData fields
 * they depend on themselves, such as LessonID, just before use. The only state kept between clicks
 * is the counter num used by Btn_4.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Net.NetworkInformation;
using System.Net.Sockets;

public class SendMegText : MonoBehaviour
{

    float num = 0;
    public Transform Panel_Teacher, Panel_PlayVideo;
    public GameObject B3_Flash, C3_Flash, C2_Flash;
    int[] startTime = new int[] { 300, 780, 1260, 2220, 2700, 3180, 4140, 4620, 5100, 6060, 6540, 7020 };
    void Update()
    {
    }
    public void Btn_2()
    {
        Client.sendMes(2, "0");
    }
     public void Btn_3()
    {
        Client.sendMes(3, "1");
    }
    public void Btn_4()
    {
        // num steps by 0.1 on each click; once it has passed 1, the next click sends 0 and the
        // cycle starts again.
        if(num>1)
        {
            num = 0;
        }
        else
        {
            num += 0.1f;
        }
        Client.sendMes(3, num.ToString());
        Debuger.Log(num);
    }
    public void Btn_5()
    {
        // A new Random on each click sends a whole number from 0 to 99, since the upper bound of
        // Next is exclusive.
        System.Random r = new System.Random();
        int a = r.Next(0, 100);
        Client.sendMes(4, a.ToString());
    }
    public void Btn_6()
    {
        GetFile();
    }
    public void Btn_7()
    {
        // The path is handed to VideoPlay.GetPath as given, with a leading slash, to match the
        // copy that GetFile saves.
        string path = "/DemoClass.mp4";
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
    }
    /// <summary>
    /// 把流视频拷贝到本地
    /// </summary>
    void GetFile()
    {
        //获取文件
        FileStream fs = new FileStream(Application.streamingAssetsPath + "/demo" + "/DemoClass.mp4", FileMode.Open);
        fs.Seek(0, SeekOrigin.Begin);
        // The whole video is read into one byte array, so its size is capped by int range and by
        // available memory.
        byte[] data = new byte[(int)fs.Length];
        fs.Read(data, 0, data.Length);
        fs.Close();
        //保存文件
        FileStream wfs = new FileStream(Application.persistentDataPath + "/DemoClass.mp4", FileMode.Create, FileAccess.Write, FileShare.None);
        wfs.Write(data, 0, data.Length);
        wfs.Flush();
        wfs.Close();
        wfs.Dispose();
        Debuger.Log("文件保存在本地已完成:" + Application.persistentDataPath);

    }
    public void Btn_8()
    {
        // The current clip is stopped before a new path is loaded.
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
        string path = "Test0812yasuo.mp4";
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
    }
    public void Btn_9()
    {
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
        string path = "Test0812yasuo2.mp4";
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
    }
    public void Btn_10()
    {
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
        string path = "Lesson1/4yinyuexinshang/3.2.mp4";
        Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path);
    }
    public void Btn_11()
    {
        Player._instance.Pause();
    }

    public void Btn_12()
    {
        // Phone, course id, best score and play record are joined into the query string unencoded
        // and sent by SendMeg.
        StartCoroutine(SendMeg(GameData.SendMeg + "phone=" + GameData.StudentMessage.Phone + "&courseId=" + GameData.courseID + "&score=" + GameData.scoreHighest + "&playRecord=" + GameData.Str_Synthesize));
    }

    public void Btn_FindFreeLesson()
    {
        List<string> all = new List<string>();
        all.Add("135");
        all.Add("148");
        // The lesson lists are cleared first so that results from an earlier search do not mix
        // into this one.
        FindFileManager._instance.ClearAllListByLesson();
        FindFileManager._instance.FindFreeLesson(all);

        // The check runs with the same two ids right after the search, and its result is only
        // logged.
        bool a = FindFileManager._instance.CheckFreeLesson(all);
        Debuger.Log(a);
    }
    public void Btn_FindLesson()
    {
        GameData.LessonID = "212";
        FindFileManager._instance.ClearAllListByLesson();
        FindFileManager._instance.FindFile();
    }
    public void Btn_FindHomewok()
    {
        GameData.LessonID = "2";
        FindFileManager._instance.ClearAllListByHomework();
        FindFileManager._instance.FindHomework();
    }
    public void Btn_GetCouseID()
    {
        string _videoFile = "C:/Users/sampleuser/AppData/LocalLow/ExampleStudio/____________/3/48,101/48,64,2/sss.mp4";
        // The cut stops two characters short of the last slash, so the single character before it
        // drops out; for a path ending in "48,64,2/file" this leaves "48,64,", whose first comma
        // field gives courseID 48.
        string dir = _videoFile.Substring(0, _videoFile.LastIndexOf("/") - 1);
        string couseid = dir.Substring(dir.LastIndexOf("/") + 1);
        GameData.courseID = int.Parse(couseid.Split(',')[0]);

    }
    public void Btn_InitFlash()
    {
        GameData.LessonID = "598";
        // LessonID is set to "598" just above, so this branch is always taken and C2_Flash is
        // spawned.
        if (GameData.LessonID.Equals("172") || GameData.LessonID.Equals("598") || GameData.LessonID.Equals("947"))
        {
            GameObject obj = Instantiate(C2_Flash);
            obj.transform.SetParent(this.transform.parent);
            obj.SetActive(true);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 500);


        }
    }

    public void Btn_Reoooo()
    {
        int[] Key = new int[] { 0, 9, 10, 11,9, 10, 11,  11,10,9,  11, 10 ,9};
        // Key and strtime are parallel arrays of 13 entries each, passed in pairs to
        // PinaoFlashOneSpectrum.Init.
        int[] strtime = new int[] { 0, 39, 41, 43, 39, 41, 43,  43, 41, 39, 43, 41,39};
     
        GameObject obj = Instantiate(C3_Flash);
        obj.transform.SetParent(this.transform.parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 500);

     // Init goes through the static _instance, so the spawned C3_Flash is expected to have set it
     // on creation.
     PinaoFlashOneSpectrum._instance.Init(Key, strtime);


    }
    public void Btn_Midi()
    {
        string url = Application.streamingAssetsPath + "/C2.txt";
        // Player.Play02 on Panel_Teacher receives the full path of C2.txt in StreamingAssets.
        Panel_Teacher.GetComponent<Player>().Play02(url);
    }

    private IEnumerator SendMeg(string url)
    {
        WWW w = new WWW(url);
        Debuger.Log(url);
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
            // Only the outcome is logged; the response body is not parsed.
            Debuger.Log("服务器成功返回:" + w.text);
        }

    }
        private void GetIP()
        {
            string hostName = string.Empty;
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            // hostName is overwritten on each match, so it ends up as the last IPv4 unicast
            // address across all interfaces, or empty if there is none.
            foreach (var networkInterface in networkInterfaces)
            {
                if (networkInterface.Supports(NetworkInterfaceComponent.IPv4))
                {
                    var properties = networkInterface.GetIPProperties();

                    var unicastIpsInformation = properties.UnicastAddresses;

                    if (unicastIpsInformation.Count > 0)
                        foreach (var unicast in unicastIpsInformation)
                        {
                            if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
                            {//AddressFamily.InterNetwork 代表是IPV4的IP，
                                hostName = unicast.Address.ToString();
                            }
                        }
                }
            }
            Debuger.Log(hostName);  
        }
    
}
