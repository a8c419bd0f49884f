using UnityEngine;

/// <summary>
/// Prompt shown when settings are left while a course is downloading.
/// </summary>
public class TipsManager : MonoBehaviour {
    public Transform Panel_Download;
    public Transform Panel_Setting;
    public Transform Panel_HomePage;
    public Transform Content;
    /// <summary>
    /// 关闭提示框
    /// </summary>
    public void ClickToBtn_Close()
    {
        //关闭自身的激活
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ClickToBtn_Exit()
    {
        //推出游戏前要检查是否在进行下载任务，如果有下载任务，取消所有的下载任务
        for (int i = 1; i < Content.childCount; i++)
        {
            Content.GetChild(i).GetComponent<CourseItem>().ClickToStop();
        }
        Panel_HomePage.gameObject.SetActive(true);
        Panel_Setting.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }


}
