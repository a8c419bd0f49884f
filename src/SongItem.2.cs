/*
 * Song list entry whose selection toggle follows two static flags shared by every item.
 * isUnderEditor shows the toggle, and hiding the toggle also unticks it. isSelectAll ticks every
 * item's toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongItem : MonoBehaviour
{
    public Image image_Pic;
    public Text text_Name;
    public Text text_Author;
    public int startNum;
    public Toggle toggle_Select;
    public static bool isUnderEditor;
    public static bool isSelectAll = false;
    static int selectAllFrame = -1; // 全选生效的帧
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        if (isUnderEditor)
        {
            if (!toggle_Select.gameObject.activeSelf)
            {
                toggle_Select.gameObject.SetActive(true);
            }
        }
        else
        {
            if (toggle_Select.gameObject.activeSelf)
            {
                toggle_Select.gameObject.SetActive(false);
                toggle_Select.isOn = false;
            }
        }
        if (isSelectAll)
        {
            // The first item to see isSelectAll records the frame, and only an item that is
            // already ticked in a later frame clears the flag. For example, if the flag is set at
            // frame 10, every item ticks at frame 10 and the first ticked item at frame 11 clears
            // it.
            if (selectAllFrame < 0) selectAllFrame = Time.frameCount;
            if (!toggle_Select.isOn)
            {
                toggle_Select.isOn = true;
            }
            else if (Time.frameCount > selectAllFrame)
            {
                // cleared once every item has had a frame with it
                isSelectAll = false;
                selectAllFrame = -1;
            }
        }
    }

    public static void SelectAll()
    {
        
    }
}
