/*
 * Builds the message list rows. Start requests system messages from the server, and each detail
 * entry becomes one system row. The parameterless LoadMessage reads a bundled MessageJson resource
 * instead, with share, comment, praise and systemmessage arrays. Every row is placed under
 * AllMessage and recorded in ObjList_AllMessage as well as in the list for its kind. PanelMessage
 * uses those lists to move the rows between category panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
public class MessageManager : MonoBehaviour {

    static MessageManager _instance = null;
    /// <summary>
    /// Looked up lazily on the first read, from the Panel-Message object, and cached in a static
    /// field, so that object must be active at the first access.
    /// </summary>
    public static MessageManager Instance
    {
        get {
            if ( _instance == null) {
                _instance = GameObject.Find("Panel-Message").GetComponent<MessageManager>();

            }
            return _instance;
        }
    }



    public Transform AllMessage;

        public GameObject MessageItem;
        public GameObject SystemMessageItem;

        /// <summary>
        /// Picks which per-kind list AddItem adds a row to; system messages use a separate path.
        /// </summary>
        enum MessageType
        {
            share,
            comment,
            praise
        }
        /// <summary>
        /// Set just before each section of the resource JSON is read, so AddItem files that
        /// section's rows correctly.
        /// </summary>
        MessageType type;
    public List<GameObject> ObjList_Share = new List<GameObject>();
    public List<GameObject> ObjList_Comment = new List<GameObject>();
    public List<GameObject> ObjList_Praise = new List<GameObject>();
    public List<GameObject> ObjList_SystemMessage = new List<GameObject>();

    public List<GameObject> ObjList_AllMessage = new List<GameObject>();


	void Start () {
        // Passes number=5 on the query string built from GameData.InterMessage.
        StartCoroutine(LoadMessage(GameData.InterMessage+"number=5"));

	}

    private IEnumerator LoadMessage(string url) {
        Debuger.Log("Loding... ");
        WWW w = new WWW(url); 
        yield return w; 
        // On a request error, nothing is parsed and no rows are built.
        if (w.error != null) {
            Debuger.Log("错误:" + w.error);
        }
        else {
            Debuger.Log("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject(w.text);
            // The code field is compared as text, so both a string "200" and a number 200 pass.
            if (jd["code"].ToString().Equals("200"))
            {
                if (jd["detail"] != null)
                {
                    for (int i = 0; i < jd["detail"].Count; i++)
                    {
                        SystemMessageItems sysItem = new SystemMessageItems();
                        sysItem.message = jd["detail"][i]["message"].ToString();
                        sysItem.date = jd["detail"][i]["in_time"].ToString();
                        // The loop index is passed on so that SystemMessageItem can give the first
                        // row a different icon from the rest.
                        AddSystemItem(sysItem,i);

                    }
                }
            }
            else {
                Debuger.Log(jd["description"].ToString());
            }

        }
    }
    /// <summary>
    /// Reads the same kinds of rows from the MessageJson resource instead of the server, one
    /// section per message kind.
    /// </summary>
    private void LoadMessage() {

        string json = Resources.Load("MessageJson").ToString();
        Debuger.Log(json);
        JsonData jd = JsonMapper.ToObject(json);
        Debuger.Log("==================");
        if ( jd["share"] != null) {
            type = MessageType.share;
            for(int i=0;i<jd["share"].Count;i++)
            {
                MessageItems item = new MessageItems();
                item.handPortrait =  jd["share"][i]["handPortrait"].ToString();
                item.name = jd["share"][i]["name"].ToString();
                // int.Parse throws on a level that is not an integer, which stops the rest of the
                // load.
                item.level =int.Parse( jd["share"][i]["level"].ToString());
                item.songName = jd["share"][i]["songName"].ToString();
                item.condition =jd["share"][i]["condition"].ToString();
                AddItem(type,item);
            }
        }

        if (jd["comment"] != null)
        {
            type = MessageType.comment;
            for (int i = 0; i < jd["comment"].Count; i++)
            {

                MessageItems item = new MessageItems();
                item.handPortrait = jd["comment"][i]["handPortrait"].ToString();
                item.name = jd["comment"][i]["name"].ToString();
                item.level = int.Parse(jd["comment"][i]["level"].ToString());
                item.songName = jd["comment"][i]["songName"].ToString();
                item.condition = jd["comment"][i]["condition"].ToString();
                AddItem(type, item);

            }
        }

        if (jd["praise"] != null)
        {
            type = MessageType.praise;
            for (int i = 0; i < jd["praise"].Count; i++)
            {
                MessageItems item = new MessageItems();
                item.handPortrait = jd["praise"][i]["handPortrait"].ToString();
                item.name = jd["praise"][i]["name"].ToString();
                item.level = int.Parse(jd["praise"][i]["level"].ToString());
                item.songName = jd["praise"][i]["songName"].ToString();
                item.condition = jd["praise"][i]["condition"].ToString();
                AddItem(type, item);
 
            }
        }

        if (jd["systemmessage"] != null)
        {
            for (int i = 0; i < jd["systemmessage"].Count; i++)
            {
                SystemMessageItems item = new SystemMessageItems();
                item.date = jd["systemmessage"][i]["date"].ToString();
                item.message = jd["systemmessage"][i]["message"].ToString();
                // The index restarts at 0 for this section, so its first entry gets the first-row
                // icon.
                AddSystemItem(item,i);
            }
        }
        


    }

    /// <summary>
    /// Row data for share, comment and praise messages; neither loader fills in date.
    /// </summary>
    public class MessageItems {

       public string handPortrait;
       public string name;
       public int level;
       public string songName;
       public string condition;
       public string date;


    
    }

    /// <summary>
    /// Row data for one system message: its date text and message body.
    /// </summary>
    public class SystemMessageItems {
         public string date;
         public string message;
    
    }

    private void AddItem(MessageType type,MessageItems item) {

        GameObject obj = GameObject.Instantiate<GameObject>(MessageItem);
        // SetParent keeps the world transform by default, so scale and position are reset to local
        // values afterwards.
        obj.transform.SetParent(AllMessage);
        obj.GetComponent<RectTransform>().localScale = Vector3.one;
        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        obj.GetComponent<MessageItem>().RefreshUI(item);
        ObjList_AllMessage.Add(obj);


        // The row is added to the all-messages list first and then to exactly one per-kind list,
        // so the per-kind lists together hold the same share, comment and praise rows.
        switch (type)
        {

            case MessageType.share:
                ObjList_Share.Add(obj);
                break;
            case MessageType.comment:
                ObjList_Comment.Add(obj);
                break;
            case MessageType.praise:
                ObjList_Praise.Add(obj);
                break;
        }
        

    }

    /// <summary>
    /// Same placement steps as AddItem, but from the system template; i only selects that row's
    /// icon.
    /// </summary>
    private void AddSystemItem(SystemMessageItems sysitem,int i) {
        GameObject obj = GameObject.Instantiate<GameObject>(SystemMessageItem);
        obj.transform.SetParent(AllMessage);
        obj.GetComponent<RectTransform>().localScale = Vector3.one;
        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        // Activates the copy, so even an inactive template gives a visible row.
        obj.SetActive(true);
        obj.GetComponent<SystemMessageItem>().RefreshUI(sysitem,i);

        ObjList_SystemMessage.Add(obj);
        ObjList_AllMessage.Add(obj);

    }



}
