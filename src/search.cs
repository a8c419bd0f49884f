/*
 * Searches this panel's song rows. The first press of the search button opens the input box. A
 * press with the box empty closes it and shows all rows again, and any other press runs a search
 * that hides the rows whose song does not match. Songs are read from the SongItemManager on the
 * same GameObject, and rows are matched by their GameObject names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class search : MonoBehaviour {

    public InputField IF_Search;

    private bool IsOpen_IF = false;

    /// <summary>
    /// Fetched in Start, so a search run before Start has happened would have no manager.
    /// </summary>
    private SongItemManager SongItemManager;

    /// <summary>
    /// Both lists are rebuilt from scratch on every search.
    /// </summary>
    private List<string> List_SongName = new List<string>();
    private List<string> List_SearchedSongName = new List<string>();
	void Start () {
		SongItemManager = GetComponent<SongItemManager>();
	
	}

    public void Btn_Search() {

        if (!IsOpen_IF)
        {
            IF_Search.gameObject.SetActive(true);
            IsOpen_IF = true;
        }
        else if (IF_Search.text == string.Empty)
                {
                    IF_Search.gameObject.SetActive(false); IsOpen_IF = false;
                    // closing the box shows every row again
                    foreach (songItem row in GetComponentsInChildren<songItem>(true)) row.gameObject.SetActive(true);
                }
                 else
                  {
                    ClickToSearch();
                 }

    }


    private void ClickToSearch() {

        string songName = IF_Search.text;
        Debuger.Log("输入框文字："+songName);
        // each search starts from the current songs
        List_SongName.Clear();
        List_SearchedSongName.Clear();

       // With no songs loaded, row visibility is left as it is.
       if (SongItemManager.list_SongInfo.Count> 0) {
            for (int i = 0; i < SongItemManager.list_SongInfo.Count; i++) {
               
                List_SongName.Add(SongItemManager.list_SongInfo[i].songName);

            }

           for (int i = 0; i < List_SongName.Count; i++)
           {
               // A song matches when its name appears inside the typed text, not the other way
               // round. Typing "Moon River live" matches "Moon River", but typing "Moon" alone
               // does not. The comparison is case-sensitive.
               if (songName.IndexOf(List_SongName[i]) > -1) {
                  
                   List_SearchedSongName.Add(List_SongName[i]);

                   Debuger.Log("搜索到对应音乐==="+List_SearchedSongName.Count);
               }
           }

           // Rows are this panel's songItems, hidden ones included (an earlier search hid them),
           // compared by GameObject name, so each row's name must equal its song name.
           foreach (songItem row in GetComponentsInChildren<songItem>(true))
           {
               GameObject item = row.gameObject;
               item.SetActive(List_SearchedSongName.Contains(item.name));
           }
           
        }
    }

}
