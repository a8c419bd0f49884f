/*
 * Shows the length of Text as "n/400" every frame; Submit empties the input field and activates
 * Panel_Tips.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedBackManager : MonoBehaviour {
    public Text Text;
    public InputField Inp_Text;
    public Text textCount;
    public Transform Panel_Tips;//提交意见提示框
    void Update()
    {
        textCount.text = Text.text.Length.ToString()+"/400";
    }
    /// <summary>
    /// 提交建议
    /// </summary>
    public void Submit()
    {
        //清除输入框的内容
        Inp_Text.text = string.Empty;
        //弹出提示框
        Panel_Tips.gameObject.SetActive(true);
    }
}
