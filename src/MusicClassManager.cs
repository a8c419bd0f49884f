/*
 * Runs the music class home screen. Button handlers open the theory, rhythm or song panels.
 * Coroutines fetch data with WWW and parse the reply with LitJson. A reply counts as successful
 * only when its "code" field reads "200"; otherwise its "description" is logged as an error.
 * GetMusTheory fills List_QuestionID with the ids from the reply's "detail" array. GetResult
 * stores the id and score of the first detail entry in Upload_id_musTheory and score_musTheory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class MusicClassManager : MonoBehaviour {

    public Transform Panel_MusHomePage;//音乐首页
    public Transform Panel_MusicTheory;//乐理题
    public Transform Panel_Rhythm;
    public Transform Panel_Music;
    public GameObject Panel_Loading;
    /// <summary>
    /// 乐理作业id
    /// </summary>
    public int id_MusicTheory;
    /// <summary>
    /// 节奏朗读id
    /// </summary>
    public int id_Phythm;
    /// <summary>
    /// 乐曲演唱id
    /// </summary>
    public int id_Music;
    /// <summary>
    /// 完成乐理作业的id
    /// </summary>
    public int Upload_id_musTheory;
    /// <summary>
    /// 完成乐理作业得分
    /// </summary>
    public int score_musTheory;
    /// <summary>
    /// 题目对应的Id
    /// </summary>
    public List<int> List_QuestionID=new List<int>();
    private void OnEnable()
    {
    }

    /// <summary>
    /// Yielding the WWW resumes only once the download has finished, so the isDone loop finds it
    /// done and does not wait. The id and score are read from detail[0] only when detail has at
    /// least one entry. int.Parse throws if either value is not an integer string.
    /// </summary>
    private IEnumerator GetResult(string url) {
        WWW w = new WWW (url);
        yield return w;
        while (!w.isDone) {
            Debuger.Log ("Loding... ");
            yield return new WaitForEndOfFrame ();
        }
        if (w.error != null) {
            Debuger.Log ("错误:" + w.error);
        } else {
            Debuger.Log ("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject (w.text);
            if (jd ["code"].ToString ().Equals ("200")) {
                if (jd ["detail"] != null && jd ["detail"].Count > 0) {
                    Debuger.Log (jd ["detail"] [0] ["id"]);
                    Upload_id_musTheory = int.Parse (jd ["detail"] [0] ["id"].ToString ());
                    score_musTheory = int.Parse (jd ["detail"] [0] ["score"].ToString ());
                }
            } else {
                Debuger.LogError (jd ["description"].ToString ());
            }
        }
    }

    public void ClickToBtn_MusTheory() {
        Panel_MusicTheory.gameObject.SetActive(true);
        // The panel is shown before the request starts. The id is appended as "id=<value>"
        // straight onto GameData.GetChildCourse, with no separator added here.
        StartCoroutine(GetMusTheory(GameData.GetChildCourse+"id="+id_MusicTheory));
    }

    private IEnumerator GetMusTheory(string url) {
        WWW w = new WWW(url);    
        // The loading overlay covers only the time the request is in flight. It is hidden as soon
        // as the yield resumes, on success or error alike.
        Panel_Loading.SetActive(true);
        yield return w;
        Panel_Loading.SetActive(false);
        while (!w.isDone) {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null) {
            Debuger.Log ("错误:" + w.error);
        } else {
            Debuger.Log ("服务器成功返回:" + w.text);
            JsonData jd = JsonMapper.ToObject (w.text);
            if (jd ["code"].ToString ().Equals ("200")) {
                if (jd ["detail"] != null) {
                    // The list is cleared only on a "200" reply that has a detail node, so a
                    // failed request leaves the previous ids in place. A detail array of three
                    // entries leaves exactly those three ids, in reply order.
                    List_QuestionID.Clear();
                    for (int i = 0; i < jd ["detail"].Count; i++) {
                        List_QuestionID.Add(int.Parse(jd["detail"][i]["id"].ToString()));
                    }
                }
            } else {
                Debuger.LogError (jd ["description"].ToString ());
            }
        }
    }

    public void ClickToBtn_Rhythm() {
        // Deactivating this manager's own GameObject also stops any coroutine it started.
        Panel_Rhythm.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void ClickToBtn_Music() {
        Panel_Music.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void OnBtn_ClassMusicBackClick() {
        // Only the home page panel is hidden; this object's own active state is left as it is.
        Panel_MusHomePage.gameObject.SetActive(false);
    }
}
