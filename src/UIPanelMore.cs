/*
 * Initaization moves the list back to the top, clears the old rows and makes one row per song. It
 * names each row after its song, which is what search and songItem.ClickToPlay read later. Images
 * load later in one coroutine per row. Back shows panel_LikePlay again and hides this panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// Builds one song row per entry of the SongItemManager on this same GameObject, once its request
/// has filled the list.
/// </summary>
public class UIPanelMore : MonoBehaviour {

    public Transform VerticalLayout;
    public Transform panel_LikePlay;
    public Button search_Btn;
    public Button back_Btn;
    public GameObject SongItem;



    public void Initaization()
    {
        Debuger.Log("More界面初始化");
        // Setting the layout's y to 0 puts the list back at its starting scroll position, keeping
        // x and z.
        VerticalLayout.localPosition = new Vector3(VerticalLayout.localPosition.x, 0, VerticalLayout.localPosition.z);

        List<SongItemManager.songInfo> list_SongInfo = gameObject.GetComponent<SongItemManager>().list_SongInfo;
        // Destroyed rows stay children until the end of the frame, while the new rows are added
        // after them.
        foreach (Transform row in VerticalLayout) Destroy(row.gameObject);
        int num = list_SongInfo.Count;
        for (int i = 0; i < num; i++) {
            GameObject item = Instantiate(this.SongItem, Vector3.zero, Quaternion.identity) as GameObject;
            // The row's GameObject name is the song name; search matches rows by this name, and
            // the play button uses it as the sheet file name.
            item.name = list_SongInfo[i].songName;
            item.transform.SetParent(VerticalLayout);
            item.SetActive(true);
            item.transform.localScale = Vector3.one;
            item.GetComponent<songItem>().songName.text = list_SongInfo[i].songName;
            item.GetComponent<songItem>().authorName.text = list_SongInfo[i].authorName;
            item.GetComponent<songItem>().songLevel.text = list_SongInfo[i].songLevel.ToString();

            // Each row loads its images in its own coroutine, so the rows show their text before
            // any picture arrives.
            StartCoroutine(WWWImage(item, list_SongInfo[i].songImage, list_SongInfo[i].authorImage));
        }
    }
    public IEnumerator WWWImage(GameObject go,string url,string url1)
    {
        // Both requests start before either is awaited, so the two downloads overlap.
        WWW w = new WWW(url);
        WWW m = new WWW(url1);

        yield return w;
        yield return m;
        if (w.isDone)
        {
            Texture2D tex = w.texture;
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




    public void OnClickToSearch() {

    }



    /// <summary>
    /// Returns to the panel this one was opened from, by showing it before hiding this one.
    /// </summary>
    public void OnClickToBack() {
        panel_LikePlay.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
