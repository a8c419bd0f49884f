/*
 * Handles the settings back button: while any listed course is still downloading it opens the tips
 * panel instead of leaving, and otherwise it returns to the home page.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour
{
    public Transform Panel_HomePage;
    public Transform Panel_DownLoad;
    public Transform Content;
    public Transform Panel_Tips;

    public void ClickToBtn_Back()
    {
        // The index starts at 1, so child 0 is never checked.
        for (int i = 1; i < Content.childCount; i++)
        {
            if (Content.GetChild(i).GetComponent<CourseItem>().downloadState == DownloadState.ING)
            {
                Panel_Tips.gameObject.SetActive(true);
                return;
            }
        }
        Panel_HomePage.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
