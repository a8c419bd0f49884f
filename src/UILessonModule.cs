/*
 * Lesson module row: Init shows the module name, and the two Hide methods turn off the left or
 * right background.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILessonModule : MonoBehaviour
{
    public Text Name;
    public GameObject LeftBg;
    public GameObject RightBg;
    public Button Btn_Replay;
    public Button Btn_Checkmisstake;
    public Transform Panel_Star;

    public void Init(CourseItem.LessonModuleData lmd)
    {
        Name.text = lmd.Name;
    }

    public void HideLeftBg()
    {
        LeftBg.SetActive(false);
    }

    public void HideRightBg()
    {
        RightBg.SetActive(false);
    }
}
