/*
 * Back-button handler that swaps the hot songs panel out for the home page panel.
 */
using UnityEngine;

public class HotSongsManager : MonoBehaviour {
    public Transform panel_HomePage;
    public Transform panel_HotSongs;
    #region 外部调用事件
    public void OnBtn_HotSongsBackClick()
    {
        panel_HomePage.gameObject.SetActive(true);
        panel_HotSongs.gameObject.SetActive(false);
    }
    #endregion
}
