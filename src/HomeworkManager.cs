/*
 * Opens one of three lesson panels and fetches its course data. Each button handler shows its
 * panel and starts the same request coroutine, passing its id appended to GameData.GetChildCourse
 * and a type number 0, 1 or 2. The coroutine shows the loading panel while the request runs and
 * parses the reply with LitJson. When the code is 200, it sets GameData.homeworkState and hands
 * off to the manager on the chosen panel. Only the theory branch reads the detail array here; the
 * rhythm and music branches call their managers without passing data.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HomeworkManager : MonoBehaviour {

    public Transform Panel_HomePage;
    public Transform Panel_MusHomePage;

    public Transform Panel_MusicTheory;
    public Transform Panel_Rhythm;
    public Transform Panel_Music;
    public GameObject Panel_Loading;

    public int id_MusicTheory;
    public int id_Rhythm;
    public int id_Music;

    /// <summary>
    /// Each entry is one question's id and type joined by a comma, so id 12 with type 3 gives
    /// "12,3". The list is cleared before every theory load, so it holds only the latest reply.
    /// </summary>
    public List<string> List_QuestionID = new List<string>();



    public void ClickToBtn_MusTheory()
    {
        Panel_MusicTheory.gameObject.SetActive(true);
        // The second argument picks the switch branch in GetMusTheory: 0 for theory, 1 for rhythm
        // and 2 for music.
        StartCoroutine(GetMusTheory(GameData.GetChildCourse + "id=" + id_MusicTheory, 0));

    }

    public void ClickToBtn_Rhythm()
    {
        Panel_Rhythm.gameObject.SetActive(true);
        StartCoroutine(GetMusTheory(GameData.GetChildCourse + "id=" + id_Rhythm, 1));
    }

    public void ClickToBtn_Music()
    {
        Panel_Music.gameObject.SetActive(true);
        StartCoroutine(GetMusTheory(GameData.GetChildCourse + "id=" + id_Music, 2));

    }


    //不同节课的请求
    IEnumerator GetMusTheory(string url, int type)
    {
        WWW w = new WWW(url);

        Panel_Loading.SetActive(true);
        yield return w;
        Panel_Loading.SetActive(false);


        while (!w.isDone)
        {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }

        // On a network error only a log is written; the panel opened by the button stays visible
        // and homeworkState is unchanged.
        if (w.error != null)
        {
            Debuger.Log("错误:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);

            //访问服务器，得到id和type
            JsonData jd = JsonMapper.ToObject(w.text);


            // The code is compared as text, so both a numeric 200 and the string "200" in the
            // reply pass.
            if (jd["code"].ToString().Equals("200"))
            {
                //正确
                {
                    if (jd["detail"] != null)
                    {
                        switch (type)
                        {
                            case 0:
                                GameData.homeworkState = GameData.HomeworkState.MusicTheory;
                                List_QuestionID.Clear();

                                for (int i = 0; i < jd["detail"].Count; i++)
                                {

                                    //拿到id和type
                                    List_QuestionID.Add(jd["detail"][i]["id"].ToString() + "," + jd["detail"][i]["type"].ToString());
                                }
                                Panel_MusicTheory.GetComponent<MusicTheoryManager>().Initialization(List_QuestionID);
                                break;
                            case 1:
                                GameData.homeworkState = GameData.HomeworkState.Rhythm;
                                // Percussion mode is switched on before the rhythm manager loads,
                                // and only on Android when GameData.isPercussion is still false.
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                    if (GameData.isPercussion == false)
                                    {
                                        USBData.PercussionON();
                                    }
                                }
                                
                                Panel_Rhythm.GetComponent<RhythmManager>().GetHw_Rhythm();
                                break;
                            case 2:
                                GameData.homeworkState = GameData.HomeworkState.Music;
                                Panel_Music.GetComponent<MusicManager>().GetHw_Music();
                                break;
                        }
                    }

                }

            }
            else
            {
                //错误
                Debuger.LogError(jd["description"].ToString());
            }
        }
    }

    public void OnBtn_ClassMusicBackClick()
    {
        Panel_HomePage.gameObject.SetActive(false);
        Panel_MusHomePage.gameObject.SetActive(false);
    }
}
