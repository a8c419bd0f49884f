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
            if (!toggle_Select.isOn)
            {
                toggle_Select.isOn = true;
            }
            else
            {
                isSelectAll = false;
            }
        }
    }

    public static void SelectAll()
    {
        
    }
}
