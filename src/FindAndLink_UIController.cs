/*
 * Drives the piano search screen: a find click removes listed items and, after 20 seconds, empties
 * the result array and starts a scan with 4 ranges and a 0.3 second timeout per address. Each
 * frame, Update advances the shared keepTime clock that probe timeouts measure and lists the
 * newest found address in the log and as a UI item. It also counts score while the watched key is
 * down, reports the end of the scan once schedule passes 252, and shows a link message when
 * LinkSuccess has set IsLink.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class FindAndLink_UIController : MonoBehaviour {

    /// <summary>
    /// After a search starts, this is the same array as FindAndLink.PianoIP, so it fills in as
    /// probes succeed.
    /// </summary>
    public string[] IP;
    public Text log;
    bool onFind; 
    public static bool IsLink = false;
    bool isLogFindOver = false;
    public static float keepTime = 0;
    public static int NotePublicNumber = 0;
    public int score=0;
    int j;
    public static FindAndLink_UIController _instance = null;
    void Start()
    {
        _instance = this;
        Debuger.Log(gameObject.name);
    }
    void Update()
    {

        keepTime += Time.deltaTime;
        if (onFind == true && IP != null)
        {
            string lastIP = string.Empty;
            // Stops at the first empty slot, so lastIP ends up as the most recently added address.
            for (int i = 0; i < IP.Length; i++)
            {
                if (IP[i] != null)
                {
                    lastIP = IP[i];
                }
                else
                    break;
            }
            if (lastIP.Equals(string.Empty))
            {
                if (log.text.IndexOf("正在寻找钢琴列表,时间在30秒左右,请您耐心等待...") < 0)
                {
                    log.text += "正在寻找钢琴列表,时间在30秒左右,请您耐心等待...\n";
                }
            }
            // Listed once the log holds the address on a line of its own, whatever follows it; .1 is
            // still listed after .10.
            else if (!Regex.IsMatch(log.text, "\n" + Regex.Escape(lastIP) + "(?![0-9])"))
            {
                string text = log.text;
                // Cuts the log back to the end of the first "...", dropping any earlier header and
                // address before the new one is written; with no "..." IndexOf gives -1 and only
                // the first two characters remain.
                log.text = text.Substring(0, text.IndexOf("...") + 3);
                Debuger.Log("lastIP:" + lastIP);
                addInInterPianoItem(lastIP);
                log.text += "\n感谢您的等待,寻找到的钢琴如下:\n" + lastIP;
                
            }
        }

        // Adds one point per frame for as long as the flag of key NotePublicNumber stays set; a
        // value of 0 turns this off.
        if (NotePublicNumber != 0 && PianoWifiLink.keys[NotePublicNumber] == true)
        {
            score += 1;
            Debuger.Log("当前分数: " + score);
        }
            
        if (FindAndLink.schedule > 252)
        {
            if (!isLogFindOver)
            {
                log.text+="\n搜索结束";
                if (log.text.IndexOf("\n如果没有您的钢琴,请您重新搜索,或者返回主界面配置钢琴连网\n ") < 0)
                {
                    log.text += "\n如果没有您的钢琴,请您重新搜索,或者返回主界面配置钢琴连网\n ";
                }
                isLogFindOver = true;
            }
        }
        else
        {
            // Resets once schedule drops back at the start of the next scan, so the end message is
            // written once per scan.
            isLogFindOver = false;
        }
        if (IsLink)
        {
            // Writes to the object named Log through a scene lookup rather than through the log
            // field.
            GameObject.Find("Log").GetComponent<Text>().text += "连接成功\n";
            IsLink = false;
        }
    }
    public void OnClearButtonClick()
    {
        log.text = null;
        onFind = false;
    }
    public void OnFindButtonClick()
    {
        ClearCurrentItem();
        StartCoroutine(WaitFor(20f));
    }
    public void OnLinkPianoButtonClick(Text name)
    {
        Debuger.Log(name.text);
        onFind = false;
       FindAndLink.LinkPiano(name.text);

    }
    public static void LinkSuccess()
    {
        IsLink = true;
    }
    public GameObject prefab;
    public Transform Content;
    private void OnDestroy()
    {
        UnityEngine.Object.DontDestroyOnLoad(Camera.main);
    }
    void addInInterPianoItem(string IP)
    {
        GameObject instance = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        instance.transform.SetParent(Content);
        instance.SetActive(true);
        instance.GetComponent<RectTransform>().localScale = Vector3.one;
        instance.GetComponent<InInterPianoItem>().text_Name.text = IP;
    }
    void ClearCurrentItem()
    {
        // Destroy takes effect at the end of the frame, so childCount and the indices stay stable
        // during the loop; inactive children are kept.
        for (int i = 0; i < Content.childCount; i++)
        {
            if (Content.GetChild(i).gameObject.activeSelf)
            {
                Destroy(Content.GetChild(i).gameObject);
            }
        }
    }
    public IEnumerator WaitFor(float time)
    {
        yield return new WaitForSeconds(time);
        log.text = string.Empty;
        // Clears in place: after an earlier search IP is PianoIP itself, so this empties the
        // shared results before the new scan.
        for (int i = 0; i < IP.Length; i++)
        {
            IP[i] = null;
        }

        onFind = true;
        keepTime = 0;
        IP = FindAndLink.StartFindAndLink(4,0.3f);
        Debuger.Log("Find Piano Button Click");
    }
}
