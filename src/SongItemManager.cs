/********************************************************
 * 挑战魔王/好玩/好听   脚本版本  （界面1/5/6/7）
 * 2015.11.17
 * SongItemManager 歌曲Item管理类  获取json文件中的歌曲信息
 * 并生成不同类型的item 插入到对应的滚动列表中
 * ******************************************************/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Builds song rows for the song-list screens from two sources. SendMessage reads a local JSON
/// resource with four named sections. It creates one row per entry under the parent for that
/// entry's section and appends every entry to list_SongInfo. SendMessage_More instead requests one
/// category from the server. LikePlayTipsManager.ReadSongs then replaces list_SongInfo with the
/// answer, and the UIPanelMore on the same object builds the rows.
/// </summary>
public class SongItemManager : MonoBehaviour {

    /// <summary>
    /// 歌曲类型
    /// </summary>
    enum songType
    {
        Boutique,
        NewSongs,
        HotSongs,
        HotPlay
    }
    /// <summary>
    /// 歌曲信息类 url
    /// </summary>
    public class songInfo
    {
        /// <summary>
        /// songImage and authorImage hold addresses that the WWWImage coroutines download;
        /// songLevel is parsed from the JSON as an integer.
        /// </summary>
        public string songImage;
        public string authorImage;
        public string songName;
        public string authorName;
        public int songLevel;
        public int type;
    }
    /// <summary>
    /// url
    /// </summary>
    static string urlname;
    
    /// <summary>
    /// 体现在前端显示的不同能的歌曲索引
    /// </summary>
    int index = 0;
    /// <summary>
    /// 推荐的摆放歌曲的父物体位置
    /// </summary>
    public Transform Obj_rec;
    /// <summary>
    /// 最新发布的摆放歌曲的父物体位置
    /// </summary>
    public Transform Obj_new;
    /// <summary>
    /// 热门歌曲摆放歌曲的父物体位置
    /// </summary>
    public Transform Obj_hot;
    /// <summary>
    /// 热门演奏摆放歌曲的父物体位置
    /// </summary>
    public Transform Obj_play;

    /// <summary>
    /// Holds the last row created by showMusic; each call overwrites it.
    /// </summary>
    GameObject go;
    /// <summary>
    /// 歌曲模板
    /// </summary>
    public GameObject SongItem;
    /// <summary>
    /// 歌曲类型枚举
    /// </summary>
    songType type;
    /// <summary>
    /// 存储歌曲信息列表
    /// </summary>
    public List<songInfo> list_SongInfo = new List<songInfo>();


    /// <summary>
    /// 当前请求的服务器地址
    /// </summary>
    static string url = string.Empty;
    /// <summary>
    /// 推荐服务器地址
    /// </summary>
    static string url00 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 最新发布服务器地址
    /// </summary>
    static string url01 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 热门歌曲服务器地址
    /// </summary>
    static string url02 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 热门演奏服务器地址
    /// </summary>
    static string url03 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 精彩服务器地址
    /// </summary>
    static string url04 = "http://203.0.113.10/api/exampleCourse/getExampleCourseList?level=1";
    /// <summary>
    /// 该方法主要用于访问服务器  体闲性展示时访问本地死数据
    /// </summary>
    public void SendMessage()
    {

        // The shared url is set, but ParseItemJson reads the local resource, so no request is made
        // here.
        url = url04; 
        ParseItemJson();
        Debuger.Log("请求歌曲数据==11=====" +index);
        Debuger.Log("请求歌曲数据完成====11===" + index);
    }
    public void SendMessage_More(int i)
    {
        // Kept so the log below shows the category that was asked for.
        index = i;
        // Only 0 to 3 have addresses here. Any other value keeps whatever url was set last,
        // including by other instances, since url is static.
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
            default:
                break;
        }
        // The coroutine's parameter shadows the static url, so it keeps this request's address
        // even if the static field changes afterwards.
        StartCoroutine(GetSongsItem(url));
        Debuger.Log("请求歌曲数据====22===" + index);
    }
   public IEnumerator GetSongsItem(string url)
    {
        urlname = string.Empty;
        WWWForm form = new WWWForm();

        // The form sends one field, "URLa", with an empty value. The answer's songs fill
        // list_SongInfo, and the UIPanelMore on this object then builds its rows.
        form.AddField("URLa", urlname);

        //向服务器发送post请求       
        WWW w = new WWW(url, form);

        yield return w;


        //当向服务器的请求还没有返回结果则 一直等待
        while (!w.isDone)
        {
            Debuger.Log("正在加载");
            yield return new WaitForEndOfFrame();
        }

        //如果没有链接到服务器则返回错误状态
        if (!(w.error == null))
        {
            // Errors are only logged; list_SongInfo and the panel's rows stay as they were.
            Debuger.Log("错误:" + w.error);
        }
        else if (LikePlayTipsManager.ReadSongs(w.text, list_SongInfo))
        {
            // Skipped when ReadSongs returns false, so a failure reported by the server builds no
            // new rows.
            GetComponent<UIPanelMore>().Initaization();
        }
    }
    /// <summary>
    /// 解析本地歌曲信息数据  体验性展示的时候可用
    /// </summary>
    private void ParseItemJson()
    {
        // Loaded by name from a Resources folder; the file must be a TextAsset there.
        TextAsset asset = Resources.Load<TextAsset>("Json_textforSongInfo");
        // Sections are read in the fixed order Boutique, NewSongs, HotSongs, HotPlay, so
        // list_SongInfo holds their entries in that order.
        JsonData jd = JsonMapper.ToObject(asset.text);
            
        //特别产品
            if (jd["Boutique"] != null)
            {
                for (int i = 0; i < jd["Boutique"].Count; i++)
                {
                    type = songType.Boutique;
                    songInfo item = new songInfo();
                    item.authorName = jd["Boutique"][i]["authorName"].ToString();
                    item.authorImage = jd["Boutique"][i]["authorImage"].ToString();
                    item.songImage = jd["Boutique"][i]["songImage"].ToString();
                    item.songName = jd["Boutique"][i]["songName"].ToString();
                    // songLevel must be integer text; otherwise int.Parse throws and the remaining
                    // entries and sections are not read.
                    item.songLevel = int.Parse(jd["Boutique"][i]["songLevel"].ToString());
                    // Entries are appended without clearing the list, so each call adds every
                    // section again and creates new rows.
                    list_SongInfo.Add(item);


                    showMusic(type, item);
                }
            }
            //最新发布
            if (jd["NewSongs"] != null)
            {
                for (int i = 0; i < jd["NewSongs"].Count; i++)
                {
                    type = songType.NewSongs;
                    songInfo item = new songInfo();
                    item.authorName = jd["NewSongs"][i]["authorName"].ToString();
                    item.authorImage = jd["NewSongs"][i]["authorImage"].ToString();
                    item.songImage = jd["NewSongs"][i]["songImage"].ToString();
                    item.songName = jd["NewSongs"][i]["songName"].ToString();
                    item.songLevel = int.Parse(jd["NewSongs"][i]["songLevel"].ToString());
                    list_SongInfo.Add(item);
                    showMusic(type, item);
                }
            }
            //热门歌曲
            if (jd["HotSongs"] != null)
            {
                for (int i = 0; i < jd["HotSongs"].Count; i++)
                {
                    type = songType.HotSongs;
                    songInfo item = new songInfo();
                    item.authorName = jd["HotSongs"][i]["authorName"].ToString();
                    item.authorImage = jd["HotSongs"][i]["authorImage"].ToString();
                    item.songImage = jd["HotSongs"][i]["songImage"].ToString();
                    item.songName = jd["HotSongs"][i]["songName"].ToString();
                    item.songLevel = int.Parse(jd["HotSongs"][i]["songLevel"].ToString());
                    list_SongInfo.Add(item);
                    showMusic(type, item);
                }
            }
            //热门演奏
            if (jd["HotPlay"] != null)
            {
                for (int i = 0; i < jd["HotPlay"].Count; i++)
                {
                    type = songType.HotPlay;
                    songInfo item = new songInfo();
                    item.authorName = jd["HotPlay"][i]["authorName"].ToString();
                    item.authorImage = jd["HotPlay"][i]["authorImage"].ToString();
                    item.songImage = jd["HotPlay"][i]["songImage"].ToString();
                    item.songName = jd["HotPlay"][i]["songName"].ToString();
                    item.songLevel = int.Parse(jd["HotPlay"][i]["songLevel"].ToString());
                    list_SongInfo.Add(item);
                    showMusic(type, item);
                }
            }
            Debuger.Log("========" + list_SongInfo.Count);  
    }
    private void showMusic(songType type,songInfo item)
    {
        Debuger.Log("====show music====");

        // Created without a parent; SetParent below keeps the world transform, so scale and local
        // position are reset afterwards.
        go = Instantiate(SongItem);
        go.name = item.songName;
        switch (type)
        {
            case songType.Boutique:
               go.transform.SetParent(Obj_rec);
                
                break;
            case songType.NewSongs:
                go.transform.SetParent(Obj_new);
                break;
            case songType.HotSongs:
                go.transform.SetParent(Obj_hot);
                break;
            case songType.HotPlay:
                go.transform.SetParent(Obj_play);
                break;
            default:
                break;
        }

        go.transform.localScale = Vector3.one;
        // Set through the RectTransform, as the row is a UI element under its section parent.
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;

        go.GetComponent<songItem>().RefreshUI(item);
        
    }
    private void showMusic_More()
    { }

  
   
}
