/*
 * Shows one song row. RefreshUI fills the texts, then loads the song and author images one after
 * another from URLs built on GameData.InterQZ. ClickToPlay opens a new playing panel under Canvas
 * in mode 0 for the song named by this row's GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class songItem : MonoBehaviour {

    public Image songImage;
    public Image authorImage;
    public Text songName;
    public Text authorName;
    public Text songLevel;

    public GameObject Panel_Playing;

    public void RefreshUI(SongItemManager.songInfo item) {
        songName.text = item.songName;
        // Shows "Lv.3" for level 3.
        songLevel.text = "Lv." + item.songLevel;
        authorName.text = item.authorName;
        StartCoroutine(LoadPictrue(GameData.InterQZ + item.songImage, GameData.InterQZ + item.authorImage));

    }


    
    /// <summary>
    /// The author image request starts only after the song image request has finished, so the two
    /// downloads never overlap.
    /// </summary>
    private IEnumerator LoadPictrue(string url01, string url02)
    {
        WWW w = new WWW(url01);
        yield return w;

        if (w.isDone)
        {
            // A URL equal to the prefix alone means the item had no image path, so only a log line
            // is written and the image is left unchanged.
            if (url01 != GameData.InterQZ)
            {
                Texture2D tex = w.texture;
                songImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            else {
                Debuger.Log("无图片！");
            }
        }
        else
        {
            Debuger.Log("asd");
        }

        WWW w2 = new WWW(url02);
        yield return w2;
        if (w2.isDone)
        {
            if (url02 != GameData.InterQZ)
            {
                Texture2D tex = w2.texture;
                authorImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            else {
                Debuger.Log("无图片！");
            }
        }
        else
        {
            Debuger.Log("asd");
        }
    }


   
    public void ClickToPlay()
    {
        // RefreshUI does not set this name; UIPanelMore names each row after its song.
        string name = this.gameObject.name;
        // The practice panel draws the sheet of this name from the streaming assets.
        GameData.FileName = name;
        Debuger.Log("==========="+ name);
        GameObject go = Instantiate<GameObject>(Panel_Playing);
        // GameObject.Find needs an active object named Canvas. Because SetParent keeps the world
        // transform, position and scale are reset to local values afterwards.
        go.transform.SetParent(GameObject.Find("Canvas").transform);
        go.SetActive(true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Mode 0 opens the start panel; the sheet is drawn half a second later from the file name
        // set above.
        go.GetComponent<UIPanelPlaying>().Initaization(0);
        


    }


}
