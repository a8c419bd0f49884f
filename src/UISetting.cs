/*
 * Settings screen with a row of tab toggles and a back button. On enable it unticks every toggle
 * under its second child and ticks the first one. ChangeFontColor greys a ticked toggle's label
 * and turns an unticked one white. The back handler returns to the home page unless a course
 * download is still running.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : MonoBehaviour {
    public Transform Panel_HomePage;
    public Transform Panel_DownLoad;
    public Transform Content;   
    public Transform Panel_Tips;


    void OnEnable()
    {
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            transform.GetChild(1).GetChild(i).GetComponent<Toggle>().isOn = false;
        }
        transform.GetChild(1).GetChild(0).GetComponent<Toggle>().isOn = true;
        Debuger.Log("sss");
    }

    public void ChangeFontColor(Toggle Tg)
    {
        if (Tg.isOn)
        {
            // 129/255 is about 0.51, a mid grey used for the ticked state.
            Tg.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color(129/255.0f, 129 / 255.0f, 129 / 255.0f);
        }
        else
        {
            Tg.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color(1, 1, 1);
        }
    }
    public void ClickToBtn_Back()
    {
        if (Panel_DownLoad.gameObject.activeSelf)
        {
            // Content's first child is skipped, and only children from index 1 are read as
            // CourseItem rows. One row in the ING state is enough to show Panel_Tips and keep this
            // panel open.
            if (Content.childCount > 1)
            {
                int num = 0;
                for (int i = 1; i < Content.childCount; i++)
                {
                    if (Content.GetChild(i).GetComponent<CourseItem>().downloadState == DownloadState.ING)
                    {
                        num++;
                        Panel_Tips.gameObject.SetActive(true);
                        break;
                    }
                }
                if (num < 1)
                {
                    Panel_HomePage.gameObject.SetActive(true);
                    this.gameObject.SetActive(false);
                }

            }
            else
            {
                Panel_HomePage.gameObject.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            Panel_HomePage.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}
