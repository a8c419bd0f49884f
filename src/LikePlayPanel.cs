/************************************************
 * 挑战魔王/好听/好玩 脚本控制界面的切换与界面的跳转
 * 2015.11.23
 * 完成挑战魔王界面的逻辑处理
 * **********************************************/

using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives the screen that lists songs in four sections and opens their detail panels. Start asks
/// the SongItemManager on the same object to build the section rows from local data. OnEnable
/// resets the category toggles and the scroll position each time the screen is shown. Each "more"
/// button hides this panel, shows its own panel and asks that panel's SongItemManager for a
/// category index from 0 to 3. The back button returns to the home page.
/// </summary>
public class LikePlayPanel : MonoBehaviour {

    public Transform panel_HomePage;
    public Transform panel_LikePlay;

    public Toggle boutique;
    public Toggle worldSong;
    public Toggle musicMaster;
    public Toggle popSong;
    public Toggle childSong;
    public Toggle playVideo;
    public Image AdImage01;
    public Image AdImage02;
    public Image AdImage03;
    public Toggle TImage01;
    public Toggle TImage02;
    public Toggle TImage03;
    public Transform VerticalLayout;
    public Transform panel_recMore;
    public Transform panel_newMore;
    public Transform panel_hotMore;
    public Transform panel_playMore;

    public Transform Obj_rec;
    public Transform Obj_new;
    public Transform Obj_hot;
    public Transform Obj_play;

    public GameObject SongItem;
    public SongItemManager.songInfo item;

	void Start () {

        // Start runs once, after the first OnEnable, so these rows are built a single time and
        // stay under the section parents on later visits.
        this.GetComponent<SongItemManager>().SendMessage();

	}
    /// <summary>
    /// 界面启用时初始化界面
    /// </summary>
    void OnEnable()
    {
        Initialization();
    }
    /// <summary>
    /// 初始化界面元素
    /// </summary>
    void Initialization()
    {
        Debuger.Log("LikePlay界面初始化");
        // Each return to the screen selects the first category and clears the other five.
        boutique.isOn = true;
        worldSong.isOn = false;
        musicMaster.isOn = false;
        popSong.isOn = false;
        childSong.isOn = false;
        playVideo.isOn = false;

        // Keeps x and z and moves the list back to y = -325, so the screen opens at the same
        // scroll place every time.
        VerticalLayout.localPosition = new Vector3(VerticalLayout.localPosition.x, -325, VerticalLayout.localPosition.z);
        AdRoll();
    }

  
   
    /// <summary>
    /// 广告滚动
    /// </summary>
    void AdRoll()
    {
      


    }

    /// <summary>
    /// 展示音乐列表
    /// </summary>
    void ShowMusic()
    {
        if (this.GetComponent<SongItemManager>().list_SongInfo.Count > 0)
        {
            // Takes the first four songs, one per section: entry 0 goes to recommended, 1 to new,
            // 2 to hot songs and 3 to hot play. Whenever the list has any entries it needs at
            // least four, or index 3 is out of range.
            for (int i = 0; i < 4; i++)
            {
                GameObject go = Instantiate(SongItem, Vector3.zero, Quaternion.identity) as GameObject;
               
                switch (i)
                {
                    case 0:
                        go.transform.parent = Obj_rec;
                        break;
                    case 1:
                        go.transform.parent = Obj_new;
                        break;
                    case 2:
                        go.transform.parent = Obj_hot;
                        break;
                    case 3:
                        go.transform.parent = Obj_play;
                        break;
                    default:
                        break;
                }
                go.SetActive(true);
                // Set after parenting, because assigning parent keeps the world transform; this
                // gives the row its template size whatever the scale of the section it joins.
                go.transform.localScale = Vector3.one;

                go.GetComponent<songItem>().songName.text = this.GetComponent<SongItemManager>().list_SongInfo[i].songName;
                go.GetComponent<songItem>().authorName.text = this.GetComponent<SongItemManager>().list_SongInfo[i].authorName;
              
                go.GetComponent<songItem>().songLevel.text = this.GetComponent<SongItemManager>().list_SongInfo[i].songLevel.ToString();
            }    
        }
    }
    /// <summary>
    /// 显示图片（ 歌曲图 作者头像）)
    /// </summary>
    /// <param name="go"></param>
    /// <param name="url"></param>
    /// <param name="url1"></param>
    /// <returns></returns>
    public IEnumerator WWWImage(GameObject go, string url, string url1)
    {
        // Both downloads start at once; the song image is awaited first, then the author image.
        WWW w = new WWW(url);
        WWW m = new WWW(url1);
        yield return w;
        yield return m;
        if (w.isDone)
        {
            Texture2D tex = w.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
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
    /// <summary>
    /// 推荐界面
    /// </summary>
    public void OnBtn_recMore()
    {
        panel_recMore.gameObject.SetActive(true);
        panel_LikePlay.gameObject.SetActive(false);

        // Index 0 selects the recommended request; the receiving panel fills its own list and rows
        // when the answer arrives.
        panel_recMore.GetComponent<SongItemManager>().SendMessage_More(0);
    }
    /// <summary>
    /// 最新发布
    /// </summary>
    public void OnBtn_newMore()
    {
        panel_newMore.gameObject.SetActive(true);
        panel_LikePlay.gameObject.SetActive(false);

        panel_newMore.GetComponent<SongItemManager>().SendMessage_More(1);
    }
    /// <summary>
    /// 热门歌曲
    /// </summary>
    public void OnBtn_hotMore()
    {
        panel_hotMore.gameObject.SetActive(true);
        panel_LikePlay.gameObject.SetActive(false);

        panel_hotMore.GetComponent<SongItemManager>().SendMessage_More(2);
    }
    /// <summary>
    /// 热门演奏
    /// </summary>
    public void OnBtn_playMore()
    {
        panel_playMore.gameObject.SetActive(true);
        panel_LikePlay.gameObject.SetActive(false);

        panel_playMore.GetComponent<SongItemManager>().SendMessage_More(3);
    }
    /// <summary>
    /// LikePlay界面的返回按键  完成主页的激活 本界面的签入
    /// </summary>
    public void OnBtn_LikePlayBackClick()
    {
        panel_HomePage.gameObject.SetActive(true);
        panel_LikePlay.gameObject.SetActive(false);
    }
}
