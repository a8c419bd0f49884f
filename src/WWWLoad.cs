/*
 * Fetches a URL by POST and leaves the reply text in result. LoadURL clears loadOver and starts
 * CheckInternetMethod; callers then poll loadOver, which becomes true only on success. On an error
 * it stays false and result keeps its old value. _instance is set in Start, so it is null until
 * this component has started. DemoClass and CheckPhoneNumData hold data fields only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WWWLoad : MonoBehaviour
{
    public List<DemoClass> myList = new List<DemoClass>();
    public string result;
    public bool loadOver;

   public static WWWLoad _instance;

    private static string url = "http://piano.pritatra.example/api/testNet";
    static string urlname;
    // Use this for initialization
    void Start()
    {
        _instance = this;
    }

    public void LoadURL(string url)
    {
        loadOver = false;
        StartCoroutine(CheckInternetMethod(url));

    }
    public IEnumerator CheckInternetMethod(string url)
    {
        urlname = string.Empty;

        WWWForm form = new WWWForm();
        // The form carries a single "url" field with an empty value, and sending any form makes
        // the request a POST.
        form.AddField("url", urlname);

        WWW w = new WWW(url, form);

        yield return w;

        while (!w.isDone)
        {

            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.Log("错误:" + w.error);
        }
        else
        {

            result = w.text;
            loadOver = true;
        }
    }



}
public class DemoClass
{
    public string author;
    public string createTime;
    public int id;
    public string imgUrl;
    public string imgUrl_teacher;
    public string intro;
    public int level;
    public string name;
    public string playAmount;
    public string videoUrl;
    public int zan;
    public string Knowledge;
    public int error;

}

public class CheckPhoneNumData
{
    public int error;
    public bool isExist;
}
