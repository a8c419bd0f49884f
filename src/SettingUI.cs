/*
 * Controls a sliding settings panel and four on/off score options. ClickToSeting moves the panel
 * between local x 500 and 300, tracked by IsOpen_set, and Initaiztion returns it to 500 and
 * selects the right-hand toggle. Each of the four ClickTo handlers flips its own bool and writes
 * "开" or "关" into the Text on its button's first child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SettingUI : MonoBehaviour {
    /// <summary>
    /// False means the panel sits at x 500; ClickToSeting and Initaiztion keep this flag and the
    /// position in step.
    /// </summary>
    private bool IsOpen_set;
    /// <summary>
    /// 左右手模式
    /// </summary>
    public Toggle Tg_lefthand;
    public Toggle Tg_bothhands;
    public Toggle Tg_righthand;
    /// <summary>
    /// 谱面设置
    /// </summary>
    public Button Btn_Accompany;
    public Button Btn_WithScore;
    public Button Btn_WithOriginal;
    public Button Btn_WithLight;

    /// <summary>
    /// Each flag starts false, so the first click of its button writes "开".
    /// </summary>
    bool isOpen01;
    bool isOpen02;
    bool isOpen03;
    bool isOpen04;
    //初始化
    //默认右手模式
    public void Initaiztion()
    {
        IsOpen_set = false;
        // Only x changes; y and z keep their current values.
        transform.localPosition = new Vector3(500,transform.localPosition.y,transform.localPosition.z);
        // Setting isOn raises the toggle's onValueChanged, so any listener wired to it runs here
        // too.
        Tg_righthand.isOn = true;
      
    }
    #region 模式切换
    public void LeftHand()
    {
        
    }

    public void RightHand()
    {
        
    }
    public void BothHands()
    {

    }
    #endregion
    public void ClickToSeting()
    {
        if (!IsOpen_set)
        {
            transform.localPosition = new Vector3(300,transform.localPosition.y,transform.localPosition.z);
            IsOpen_set = true;
        }
        else
        {
            transform.localPosition = new Vector3(500, transform.localPosition.y, transform.localPosition.z);
            IsOpen_set = false;
        }
    }

    #region 谱面设置
    //伴奏模式
    public void ClickToAccompany()
    {
        if (!isOpen01)
        {
            // Needs a Text component on the button's first child.
            Btn_Accompany.transform.GetChild(0).GetComponent<Text>().text = "开";
            isOpen01 = true;
        }
        else
        {
            Btn_Accompany.transform.GetChild(0).GetComponent<Text>().text = "关";
            isOpen01 = false;
        }
    }
    //五线谱设置
    public void ClickToWithScore()
    {
        if (!isOpen02)
        {
            Btn_WithScore.transform.GetChild(0).GetComponent<Text>().text = "开";
            isOpen02 = true;
        }
        else
        {
            Btn_WithScore.transform.GetChild(0).GetComponent<Text>().text = "关";
            isOpen02 = false;
        }
    }
    //原音模式
    public void ClickToWithOriginal()
    {
        if (!isOpen03)
        {
            Btn_WithOriginal.transform.GetChild(0).GetComponent<Text>().text = "开";
            isOpen03 = true;
        }
        else
        {
            Btn_WithOriginal.transform.GetChild(0).GetComponent<Text>().text = "关";
            isOpen03 = false;
        }
    }
    //光照效果
    public void ClickToWithLight()
    {
        if (!isOpen04)
        {
            Btn_WithLight.transform.GetChild(0).GetComponent<Text>().text = "开";
            isOpen04 = true;
        }
        else
        {
            Btn_WithLight.transform.GetChild(0).GetComponent<Text>().text = "关";
            isOpen04 = false;
        }
    }
    #endregion
  
}
