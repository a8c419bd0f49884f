/*
 * Each frame, text messages queued on Link.active are drained under Link.activeLock, and those of
 * the form id#text are passed to getMes, which only logs them. sendMes is the static outgoing
 * path: it does nothing while Link.cut is set, and otherwise passes the id and text to
 * Link.sendMSG. SendMeg is a coroutine that fetches a URL with WWW and logs either the error or
 * the response text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;

public class Client : MonoBehaviour
{
    public Transform Panel_InClass;
    public Transform Panel_Teacher;
    public Transform Panel_PlayVideo;
    public Transform Panel_PlaySong;
    public Transform Panel_Screen;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Messages are "id#text" with an integer id. Any other form is removed unread.
        List<string> handled = new List<string>();
        lock (Link.activeLock)
        {
            if (Link.active.Count != 0)
            {
                for (int i = 0; i < Link.active.Count; i++)
                {
                    // Only the first two pieces are used, so "3#a#b" gives id 3 and text "a", and
                    // anything after a second '#' is dropped.
                    string[] parts = Link.active[i].Split('#');
                    int id;
                    if (parts.Length > 1 && int.TryParse(parts[0], out id)) getMes(id, parts[1]);
                    handled.Add(Link.active[i]);
                }
            }



            // Removal waits until the loop ends so the indices in the for loop stay valid. Remove
            // deletes the first equal string, so duplicate entries are each removed once per copy
            // in handled.
            foreach (string str in handled)
            {
                Link.active.Remove(str);
            }
        }
    }
    void getMes(int i, string mes)
    {
        Debuger.Log("消息ID：" + i + "      消息内容：" + mes);
    }

    /// <summary>
    /// Midi播放
    /// </summary>
    private void MidiPlay()
    {
    }

    public static void sendMes(int i,string mes)
    {
        // While Link.cut is true the message is dropped without logging.
        if (Link.cut)
            return;
        Link.sendMSG(i, mes);
        Debuger.Log(i + mes);
    }

    IEnumerator SendMeg(string url)
    {
        Debuger.Log(url);
        WWW w = new WWW(url);
        // Yielding the WWW object suspends the coroutine until the request completes.
        yield return w;
        while (!w.isDone)
        {
            Debuger.Log("Loding... ");
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.Log("错误:" + w.error);
        }
        else
        {
            Debuger.Log("服务器成功返回:" + w.text);
        }
    }
}
