/*
 * Replays a recorded performance string note by note. PlayRecord parses the string into MIDI
 * entries and starts one coroutine chain. WaitAndPress waits for the note's delay and then starts
 * WaitAndUp. WaitAndUp sounds the key over USB on Android, holds it, mutes it and starts
 * WaitAndPress for the next note. Each delay counts from the previous note's release, because the
 * next wait starts only then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;


public class MIDIRePlay : MonoBehaviour {

    private string[] musicRow;

    public static MIDIRePlay _instance;

    public static bool isRePlay = false;


    private List<MIDI> List_MIDI = new List<MIDI>();



    void Start()
    {
        _instance = this;
    }

    //解析并弹奏
    public void PlayRecord(string Str_Record)
    {
        // An earlier replay still running is stopped, and the list cleared, so a new replay never
        // contains notes left from the previous one.
        StopAllCoroutines();
        List_MIDI.Clear();
        // A malformed entry makes parsing throw and the replay is abandoned, though entries parsed
        // before it stay in List_MIDI until the next call.
        try
        {
            SaveMIDI(Str_Record);
        }
        catch
        {
            Debuger.Log("没有录制");
            return;
        }

        if (List_MIDI.Count == 0)
        {
            Debuger.Log("没有录制");
            return;
        }

        int step_0 = 0;
        StartCoroutine(WaitAndPress(List_MIDI[step_0].wait_time / 1000f, step_0, List_MIDI.ToArray().Length));
    }

    /// <summary>
    /// 对数据解析
    /// </summary>
    private void SaveMIDI(string Str_Record)
    {

        // Each entry ends with ']' and holds key|wait|press. For example, "40|0|500]42|250|300]"
        // splits into three parts, the last one empty and skipped. That gives key 40 pressed at
        // once for 0.5 s, then key 42 pressed 0.25 s after that release and held 0.3 s.
        musicRow = Str_Record.Split(']');

        for (int i = 0; i < musicRow.Length - 1; i++)
        {
            MIDI item = new MIDI();
            string[] row = musicRow[i].Split('|');
            if (row[0] != null)
            {
                item.gamut = int.Parse(row[0]);
                item.wait_time = float.Parse(row[1]);
                item.press_time = float.Parse(row[2]);

                List_MIDI.Add(item);
            }
        }

        for (int j = 0; j < List_MIDI.ToArray().Length; j++)
        {
            Debuger.Log(List_MIDI[j].gamut);
        }

    }
    

    /// <summary>
    /// 按下
    /// </summary>
    IEnumerator WaitAndPress(float waitTime, int step, int musicLength)
    {
        yield return new WaitForSeconds(waitTime);
        Debuger.Log("等待了" + waitTime + "s" + step);
        //按下琴键，并发声
        StartCoroutine(WaitAndUp(List_MIDI[step].press_time / 1000f, step, musicLength));
    }


    IEnumerator WaitAndUp(float pressTime, int step, int musicLength)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            USBData.KeyVoice(List_MIDI[step].gamut);
        }
        yield return new WaitForSeconds(pressTime);
        Debuger.Log("按下了" + pressTime + "s");
        //弹起琴键，并消声
        if (Application.platform == RuntimePlatform.Android)
        {
            USBData.KeyMute(List_MIDI[step].gamut);
        }
        //对钢琴操作
        if (step < musicLength - 1)
        {
            // Only reached while step is below musicLength - 1, so after the last note is muted
            // nothing further is scheduled.
            step++;
            StartCoroutine(WaitAndPress(List_MIDI[step].wait_time / 1000f, step, musicLength));
        }

    }
	



    //测试编码
    public void EncodingFile()
    {
        string file = "1.1.mp4";

        FileInfo t = new FileInfo("D:\\" + file);

        byte[] bt = Encoding.ASCII.GetBytes(file);

        // The copy is named with the Base64 of the name's ASCII bytes and is made only when the
        // source exists; FileInfo.CopyTo throws if that name is already taken.
        string filePassword = Convert.ToBase64String(bt, 0, bt.Length);

        if (t.Exists)
        {
            t.CopyTo("D:\\" + filePassword);
        }
    
    
    }

}
