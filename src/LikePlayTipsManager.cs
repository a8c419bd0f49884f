/************************************************
 * 挑战魔王/好像/好玩 脚本控制Tips界面的生成
 * 2015.11.24
 * 完成挑战魔王界面信息的展示
 * 
 * **********************************************/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Fetches the song list for one category from the server and shows it as rows under
/// WorldSong_Page1. Each time the object is enabled, its own GameObject name picks the category.
/// SendManager then puts the matching address in the static url, which every instance shares, and
/// the GetSongsItem coroutine posts the request. A successful answer goes through ReadSongs into
/// list_SongInfo, and ShowMusic then replaces the old rows and starts an image download for each
/// new one. ReadSongs is static and SongItemManager calls it too.
/// </summary>
public class LikePlayTipsManager : MonoBehaviour {

   
    public Transform VerticalLayout;
    /// <summary>
    /// 歌曲模板
    /// </summary>
    public  GameObject SongItem;
    /// <summary>
    /// sing界面操作的item类型
    /// </summary>
    string Obj_name;
    /// <summary>
    /// 控制生成歌曲item的标识位
    /// </summary>
    int index;
    //pageview所在的位置 用于存储一个item
    /// <summary>
    /// 世界金曲item摆放位置
    /// </summary>
    public  Transform WorldSong_Page1;
    /// <summary>
    /// 世界金曲item摆放位置
    /// </summary>
    public Transform WorldSong_Page2;
    /// <summary>
    /// 音乐大师item摆放位置
    /// </summary>
    public Transform MusicMaster_Page;
    /// <summary>
    /// 流行金曲item摆放位置
    /// </summary>
    public Transform PopSong_Page1;
    /// <summary>
    /// 流行金曲item摆放位置
    /// </summary>
    public Transform PopSong_Page2;
    /// <summary>
    /// 儿童歌曲item摆放位置
    /// </summary>
    public Transform ChildSong_Page1;
    /// <summary>
    /// 儿童歌曲item摆放位置
    /// </summary>
    public Transform ChildSong_Page2;
    /// <summary>
    /// 精彩演奏item摆放位置
    /// </summary>
    public Transform PlayVideo_Page;
    /// <summary>
    /// url
    /// </summary>
    static string urlname;
    
    /// <summary>
    /// 当前请求的服务器地址
    /// </summary>
    static string url = string.Empty;
    /// <summary>
    /// 世界金曲服务器地址
    /// </summary>
    static string url00 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 音乐大师服务器地址
    /// </summary>
    static string url01 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 流行金曲服务器地址
    /// </summary>
    static string url02 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 儿童歌曲服务器地址
    /// </summary>
    static string url03 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 精彩服务器地址
    /// </summary>
    static string url04 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// TIP类型
    /// </summary>
    enum TipsType
    {
        WorldSong,
        MusicMaster,
        PopSong,
        ChildSong,
        PlayVideo,
    }

    /// <summary>
    /// Filled by ReadSongs and read by ShowMusic; it keeps the previous fetch's songs when a
    /// request fails or the server reports an error.
    /// </summary>
    public List<SongItemManager.songInfo> list_SongInfo = new List<SongItemManager.songInfo>();
    void OnEnable()
    {
        // Resets the list to y = -35 before loading, so each visit opens at the same scroll place.
        VerticalLayout.localPosition = new Vector3(VerticalLayout.localPosition.x, -35, VerticalLayout.localPosition.z);
        Obj_name = this.gameObject.name;
        Debuger.Log("++++++++开始运行脚本 TipsManager+++++++" + Obj_name);
        // The name must equal a TipsType name exactly. An object named "PopSong" gives index 2,
        // and any other name starts no request.
        OnClickGetTg(Obj_name);
    }
    /// <summary>
    /// 传入 类型（及为item name） 生成不同的歌曲
    /// </summary>
    /// <param name="_name"></param>
    public void OnClickGetTg(string _name)
    {
        if (_name == TipsType.WorldSong.ToString())
        {
            index = 0;
            SendManager();
            Debuger.Log("+++++++++++++++" + index);
        }
        if (_name == TipsType.MusicMaster.ToString())
        {
            index = 1;
            SendManager();
            Debuger.Log("+++++++++++++++" + index);
        }
        if (_name == TipsType.PopSong.ToString())
        {
            index = 2;
            SendManager();
            Debuger.Log("+++++++++++++++" + index);
        }
        if (_name == TipsType.ChildSong.ToString())
        {
            index = 3;
            SendManager();
            Debuger.Log("+++++++++++++++" + index);
        }
        if (_name == TipsType.PlayVideo.ToString())
        {
            index = 4;
            SendManager();
            Debuger.Log("+++++++++++++++" + index);
        }
    }
    public void SendManager()
    {
        // Indexes 0 to 4 map to url00 to url04. Any other value leaves url as the last address set
        // by this or any other instance, since the field is static.
        switch (index)
        {
            case 0:
                url = url00;
                break;
            case 1:
                url = url01;
                break;
            case 2:
                url = url02;
                break;
            case 3:
                url = url03;
                break;
            case 4:
                url = url04;
                break;
            default:
                break;
        }

        // ShowMusic runs once the answer has arrived (end of GetSongsItem).
        StartCoroutine(GetSongsItem());
       
      
    }
    /// <summary>
    /// 从服务器获得歌曲信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetSongsItem()
    {
        // The coroutine runs synchronously up to its first yield, so the WWW below reads the url
        // that SendManager has just set before another instance can change it.
        urlname = string.Empty;
        WWWForm form = new WWWForm();

        // The POST carries one field, "url", with an empty value.
        form.AddField("url", urlname);

        //向服务器发送post请求      
        WWW w = new WWW(url, form);

        yield return w;


        //当向服务器的请求还没有返回结果则 一直等待
        while (!w.isDone)
        {
            Debuger.Log("zhengzai jiazai ");
            yield return new WaitForEndOfFrame();
        }

        //如果没有链接到服务器则返回错误状态
        if (!(w.error == null))
        {
            // A connection or HTTP error is only logged; the list and rows from the last
            // successful fetch stay.
            Debuger.Log("错误:" + w.error);
        }
        else
        {
            //获取服务器返回的文件(简单格式如Json)
            Debuger.Log("服务器成功返回:" + w.text);
            // Rows are rebuilt only when the answer's error field reads "0"; otherwise the screen
            // stays as it was.
            if (ReadSongs(w.text, list_SongInfo))
            {
                ShowMusic();
            }
        }
    }

    /// <summary>
    /// Puts the songs of a song server answer in list (which then holds this fetch's entries only);
    /// false when the server reports a failure.
    /// </summary>
    public static bool ReadSongs(string text, List<SongItemManager.songInfo> list)
    {
        JsonData jd = JsonMapper.ToObject(text);

        // The error value is turned into text before the comparison, so a number 0 and a string
        // "0" both pass. For example {"error":0,"data":[]} returns true with an empty list.
        if (!(jd["error"] + string.Empty).Equals("0"))
        {
            return false;
        }
        // Cleared only after the error check, so a failed answer leaves the caller's list
        // untouched.
        list.Clear();
        for (int i = 0; i < jd["data"].Count; i++)
        {
            SongItemManager.songInfo item = new SongItemManager.songInfo();
            // Appending string.Empty converts each JsonData value to its text.
            item.authorName = jd["data"][i]["authorName"] + string.Empty;
            item.authorImage = jd["data"][i]["authorImage"] + string.Empty;
            item.songImage = jd["data"][i]["songImage"] + string.Empty;
            item.songName = jd["data"][i]["songName"] + string.Empty;
            // songLevel must be integer text, or int.Parse throws and the remaining
            // entries are not added.
            item.songLevel = int.Parse(jd["data"][i]["songLevel"].ToString());
            list.Add(item);
        }
        return true;
    }

    /// <summary>
    /// Shows the fetched songs in place of the rows of an earlier visit.
    /// </summary>
    private void ShowMusic()
    {
        // Every category's rows go under WorldSong_Page1, so clearing that one parent removes the
        // earlier rows. Destroy takes effect at the end of the frame, so the old rows are still
        // children while the new ones are added.
        foreach (Transform row in WorldSong_Page1) Destroy(row.gameObject);
        if (list_SongInfo.Count > 0)
        {
            for (int i = 0; i < list_SongInfo.Count; i++)
            {
                GameObject go = Instantiate(SongItem, Vector3.zero, Quaternion.identity) as GameObject;
                go.name = list_SongInfo[i].songName;
                switch (index)
                {
                    case 0:
                        go.transform.SetParent(WorldSong_Page1);
                        break;
                    case 1:
                        go.transform.SetParent(WorldSong_Page1);
                        break;
                    case 2:
                        go.transform.SetParent(WorldSong_Page1);
                        break;
                    case 3:
                        go.transform.SetParent(WorldSong_Page1);
                        break;
                    case 4:
                        go.transform.SetParent(WorldSong_Page1);
                        break;
                    default:
                        break;
                }
                go.SetActive(true);
                // Set after SetParent, which keeps the world transform; without this the page's
                // scale would change the row's size.
                go.transform.localScale = Vector3.one;

                go.GetComponent<songItem>().songName.text = list_SongInfo[i].songName;
                go.GetComponent<songItem>().authorName.text = list_SongInfo[i].authorName;
                go.GetComponent<songItem>().songLevel.text = list_SongInfo[i].songLevel.ToString();

                // Each row gets its own download coroutine, so images arrive independently and may
                // fill in after the rows are shown.
                StartCoroutine(WWWImage(go, list_SongInfo[i].songImage, list_SongInfo[i].authorImage));
            }
        }
    }
    /// <summary>
    /// 显示图片( 歌曲图 作者图片)
    /// </summary>
    /// <param name="go"></param>
    /// <param name="url"></param>
    /// <param name="url1"></param>
    /// <returns></returns>
    public IEnumerator WWWImage(GameObject go, string url, string url1)
    {
        // Both requests start together; the author image is applied only after the song image
        // request has also finished.
        WWW w = new WWW(url);
        WWW m = new WWW(url1);
        yield return w;
        yield return m;
        if (w.isDone)
        {
          Texture2D tex = w.texture;
          // The sprite spans the whole downloaded texture, with its pivot at the bottom-left.
          go.GetComponent<songItem>().songImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
        else
        {
            Debuger.Log("eorrSongImage");
        }
        if (m.isDone)
        {
            Texture2D tex = m.texture;
            go.GetComponent<songItem>().authorImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
        else
        {
            Debuger.Log("eorrAuthorImage");
        }
    }
}
