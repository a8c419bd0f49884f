/*
 * Scores one line of the played song against Player._instance.LineList. It uses the press and
 * release times in GameData.ClickTime and GameData.UpTime, and the key in
 * Manager._instance.ClickDown. Pitch, rhythm and duration points are added to Manager._instance.
 * Misses are flagged by cloning Img_Sign as a marker under the first child of this object, and
 * rhythm and duration misses also append "pos/size]" to GameData.Str_Misstake. index_01 is the
 * next line to score. DesSign clears the markers, and OpenEva/CloseEva show or hide the evaluation
 * panel, mirroring that state in GameData.isOpenEva.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlaySongManager : MonoBehaviour
{
    /// <summary>
    /// 时间是否正确
    /// </summary>
    public bool isJudge = false;
    /// <summary>
    /// 打标记
    /// </summary>
    public GameObject Img_Sign;
    public GameObject Img_Reference;
    public GameObject panel_Evaluate;

    /// <summary>
    /// Assigned in Start, so it is null until this object's first frame.
    /// </summary>
    public static PlaySongManager _instance;
    /// <summary>
    /// Index of the next line in LineList to score. It only moves forward, and only within
    /// GetScore.
    /// </summary>
    private int index_01 = 0;

    /// <summary>
    /// 指示标记列表
    /// </summary>
    public List<GameObject> List_Sign = new List<GameObject>();

    /// <summary>
    /// Margin used by the duration-miss test, in the same units as ClickTime and the line times.
    /// </summary>
    public double offset = 1000;//容错时间

    void OnEnable()
    {
    }

    void Start()
    {
        _instance = this;
    }

    void Update()
    {
    }

    /// <summary>
    /// 按下时候获取个节点的分数
    /// </summary>
    private void GetScore()
    {
        // every line has been scored already
        if (index_01 >= Player._instance.LineList.Count) return;
        // Windows are relative to startTime, not fixed widths. With startTime 1000, the outer
        // key-and-rhythm window is a press strictly between 800 and 1200.
        float startTime = Player._instance.LineList[index_01].startTime;
        // endTime is the line's release point. For example, startTime 1000 with deltaTime 500
        // gives 1500.
        float endTime = Player._instance.LineList[index_01].startTime + Player._instance.LineList[index_01].deltaTime;

        Debuger.Log("按下时间 开始时间：" + GameData.ClickTime + "____" + startTime);

        //数值部分
        if (Player._instance.shouldClickNum == Manager._instance.ClickDown && GameData.ClickTime > startTime * 0.8 && GameData.ClickTime < startTime * 1.2)
        {
            Debuger.Log("++++Time OK++++");
            Debuger.Log("++++Key OK++++");
            // The line is passed once: after a rhythm miss passed it, the duration check does not.
            int index = index_01;
            // A correct key within the outer window always earns 50 pitch points and at least 5
            // rhythm points.
            Manager._instance.Score_Pitch = Manager._instance.Score_Pitch + 50;
            Manager._instance.Score_Rhythm += 5;
            // Rhythm tiers nest. With startTime 1000, a press at 960 passes all four tiers for
            // 5+5+10+10 = 30, a press at 880 gets 10, and a press at 830 gets 5 and falls into the
            // miss branch below.
            if (GameData.ClickTime > startTime * 0.85 && GameData.ClickTime < startTime * 1.15)
            {
                Manager._instance.Score_Rhythm += 5;
                if (GameData.ClickTime > startTime * 0.9 && GameData.ClickTime < startTime * 1.1)
                {
                    Manager._instance.Score_Rhythm += 10;
                    if (GameData.ClickTime > startTime * 0.95 && GameData.ClickTime < startTime * 1.05)
                    {
                        Manager._instance.Score_Rhythm += 10;
                    }
                }
            }
            else
            {
                Debuger.Log("持续时间miss:" + index_01);
                // Markers are placed at the line given by Player._instance.index_ShowLoG, which
                // can differ from index_01.
                int Num = Player._instance.index_ShowLoG;
                if (List_Sign.Count > 0)
                {
                    Vector3 vec3 = List_Sign[List_Sign.Count - 1].transform.localPosition;
                    // A new marker is added only when its x differs from the last marker's rounded
                    // x, so repeated misses on one line yield a single marker.
                    if (Math.Round(vec3.x) != Player._instance.LineList[Num].pos.x)
                    {
                        GameObject clone = Instantiate(Img_Sign);
                        clone.SetActive(true);
                        clone.transform.SetParent(gameObject.transform.GetChild(0).transform);
                        clone.transform.localScale = Vector3.one;
                        clone.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[Num].pos;
                        clone.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[Num].size;
                        // Rhythm-miss markers get this tint. The first marker, made when the list
                        // is empty, keeps Img_Sign's own colour.
                        clone.GetComponent<UnityEngine.UI.Image>().color = new Color(244 / 255f, 229 / 255f, 405 / 255f, 120 / 255f);
                        GameData.Str_Misstake += Player._instance.LineList[Num].pos.ToString() + "/" + Player._instance.LineList[Num].size + "]";
                        List_Sign.Add(clone);
                    }

                }
                else
                {
                    GameObject clone = Instantiate(Img_Sign);
                    clone.SetActive(true);
                    clone.transform.SetParent(gameObject.transform.GetChild(0).transform);
                    clone.transform.localScale = Vector3.one;
                    clone.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[Num].pos;
                    clone.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[Num].size;
                    GameData.Str_Misstake += Player._instance.LineList[Num].pos.ToString() + "/" + Player._instance.LineList[Num].size + "]";
                    List_Sign.Add(clone);
                }
                // A rhythm miss advances the line here. The duration branches then compare
                // index_01 with index, so they cannot advance it a second time.
                index_01++;
            }

            // The ClickTime part always holds inside this branch. The four release tiers add 5
            // each: with endTime 1500, a release at 1560 is below 1575 and earns all 20.
            if (GameData.ClickTime > startTime * 0.8 && GameData.UpTime < endTime * 1.2)
            {
                Debuger.Log("时间正确");
                Manager._instance.Score_Timer += 5;
                if (GameData.ClickTime > startTime * 0.85 && GameData.UpTime < endTime * 1.15)
                {
                    Manager._instance.Score_Timer += 5;
                    if (GameData.ClickTime > startTime * 0.9 && GameData.UpTime < endTime * 1.1)
                    {
                        Manager._instance.Score_Timer += 5;
                        if (GameData.ClickTime > startTime * 0.95 && GameData.UpTime < endTime * 1.05)
                        {
                            Manager._instance.Score_Timer += 5;
                        }
                    }
                }
                // Advances only if the rhythm check did not already do so.
                if (index_01 == index) index_01++;
            }
            else if (GameData.ClickTime > endTime + offset || GameData.UpTime < startTime-offset)//时间Miss
            {
                // Reached when the release is at or beyond endTime × 1.2. A marker is drawn only
                // if the press is more than offset after endTime or the release more than offset
                // before startTime; otherwise the line is neither marked nor advanced.
                Debuger.Log("持续时间miss:" + index_01);
                int Num = Player._instance.index_ShowLoG;
                if (List_Sign.Count > 0)
                {
                    if(Math.Round(List_Sign[List_Sign.Count - 1].transform.localPosition.x) != Player._instance.LineList[Num].pos.x){
                        GameObject clone = Instantiate(Img_Sign);
                        clone.SetActive(true);
                        clone.transform.SetParent(gameObject.transform.GetChild(0).transform);
                        clone.transform.localScale = Vector3.one;
                        clone.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[Num].pos;
                        clone.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[Num].size;
                        clone.GetComponent<UnityEngine.UI.Image>().color = new Color(155 / 255f, 224 / 255f, 243 / 255f, 120 / 255f);
                        GameData.Str_Misstake += Player._instance.LineList[Num].pos.ToString() + "/" + Player._instance.LineList[Num].size + "]";
                        List_Sign.Add(clone);
                    }
                }
                else
                {
                    GameObject clone = Instantiate(Img_Sign);
                    clone.SetActive(true);
                    clone.transform.SetParent(gameObject.transform.GetChild(0).transform);
                    clone.transform.localScale = Vector3.one;
                    clone.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[Num].pos;
                    clone.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[Num].size;
                    GameData.Str_Misstake += Player._instance.LineList[Num].pos.ToString() + "/" + Player._instance.LineList[Num].size + "]";
                    List_Sign.Add(clone);
                }
                // As above, this prevents a double advance after a rhythm miss.
                if (index_01 == index) index_01++;
            }
        }
        else//按键Miss
        {
            // Wrong key or a press outside the outer window: no points, and the line is always
            // advanced.
            Debuger.Log("时间miss:" + index_01);
            int Num = Player._instance.index_ShowLoG;
            if (List_Sign.Count > 0)
            {
                // Key-miss markers are skipped when index_ShowLoG is 0, and they add nothing to
                // Str_Misstake.
                if (Num > 0)
                {
                    if (Math.Round(List_Sign[List_Sign.Count - 1].transform.localPosition.x) != Player._instance.LineList[Num].pos.x)
                    {
                        GameObject clone = Instantiate(Img_Sign);
                        clone.SetActive(true);
                        clone.transform.SetParent(gameObject.transform.GetChild(0).transform);
                        clone.transform.localScale = Vector3.one;
                        clone.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[Num].pos;
                        clone.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[Num].size;
                        clone.GetComponent<UnityEngine.UI.Image>().color = new Color(255 / 255f, 0, 0, 255 / 255f);
                        List_Sign.Add(clone);
                    }
                }

            }
            else
            {
                // With no markers yet, an inactive, unparented clone is stored so the list is no
                // longer empty. Later misses then compare their x against it.
                GameObject clone = Instantiate(Img_Sign);
                List_Sign.Add(clone);
                clone.SetActive(false);
            }
            index_01++;
        }
    }

    /// <summary>
    /// 清楚记录标记列表
    /// </summary>
    public void DesSign()
    {
        // The first two children of the marker parent are kept. Only children after them are
        // removed, and only when markers are recorded.
        if (List_Sign.Count > 0 && transform.GetChild(0).transform.childCount > 2)
        {
            // Destroy takes effect at the end of the frame, so childCount stays constant while
            // this loop runs and every child from index 2 up is reached.
            for (int i = 2; i < transform.GetChild(0).transform.childCount; i++)
            {
                Destroy(transform.GetChild(0).transform.GetChild(i).gameObject);
            }
            List_Sign.Clear();
        }
    }

    public void CloseImg()
    {
        Img_Reference.SetActive(false);
    }

    public void OpenEva(float score)
    {
        panel_Evaluate.SetActive(true);
        // The flag is set before ShowStar so that code reading it during ShowStar already sees the
        // panel as open.
        GameData.isOpenEva = true;
        panel_Evaluate.GetComponent<UIPanelEvaluate>().ShowStar(score);
    }

    public void CloseEva()
    {
        panel_Evaluate.SetActive(false);
        GameData.isOpenEva = false;
    }
}
