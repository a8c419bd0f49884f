/*
 * Fills one message row's name, level and condition texts, either from raw values or from a
 * MessageManager entry. It can load a head portrait from a URL, and its reply handler opens the
 * Panel-Message panel's Panel-Reply child.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MessageItem : MonoBehaviour {

    public Image HeadPortrait;
    public Text Name;
    public Text Level;
    public Text Condition;
    public Text Time;
    /// <summary>
    /// Static, so once any row has looked up the panel, every row reuses the same Transform.
    /// </summary>
    static Transform _instance = null;
    public Button Btn_Reply;
    



    /// <summary>
    /// This overload takes the portrait and song picture paths but does not show them.
    /// </summary>
    public void RefreshUI(string path_handPortrait, string name, int level, string songName, string condition, string path_songPictrue)
    {
        Name.text = name;
        Level.text = "Lv." + level.ToString();
        // For example, condition "shared" and song "A" become shared《A》, with A wrapped in a green
        // color tag.
        Condition.text = condition +"《<color=#76EE00>"+songName+"</color>》";
    }

    public void RefreshUI(MessageManager.MessageItems item)
    {
        Name.text = item.name;
        Level.text = "Lv." + item.level.ToString();
        Condition.text = item.condition + "《<color=#76EE00>" + item.songName + "</color>》";
    }
   public IEnumerator LoadPictrue(string url01) {
       WWW w1 = new WWW(url01);
       yield return w1;
       if (w1.isDone)
       {
           // A URL equal to GameData.InterQZ alone means nothing was appended to it, so only a log
           // line is written and the portrait is left unchanged.
           if (url01 != GameData.InterQZ)
           {
               Texture2D tex = w1.texture;
               HeadPortrait.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
           }
           else {
               Debuger.Log("无图片！");
           }
       }
       else {
           Debuger.Log("asd");
       }

   }
        

   public void ClickToReply() {


       if (_instance == null)
       {

           // GameObject.Find only sees active objects, so Panel-Message must be active the first
           // time any row replies.
           _instance = GameObject.Find("Panel-Message").transform;
           Debuger.Log("只执行一次");
       }
       _instance.FindChild("Panel-Reply").gameObject.SetActive(true);


   }


}
