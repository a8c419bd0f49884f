using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the video file names in a static list shared by every user of this class.
/// </summary>
public class InitVedioItem : MonoBehaviour {

    public static List<string> VedioNames = new List<string>();

    void Awake()
    {
      //添加视频列表

        string name1 = "gg.mp4";
        string name2 = "EasyMovieTexture.mp4";
        string name3 = "ed_1024_512kb.mp4";
        string name4 = "my.mp4";

        // The static list is cleared first, so a new instance does not append the names again.
        VedioNames.Clear();
        VedioNames.Add(name1);
        VedioNames.Add(name2);
        VedioNames.Add(name3);
        VedioNames.Add(name4);
    }

    void Update()
    {

    }




}
