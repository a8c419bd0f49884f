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

        // The static list is cleared first, so a new instance does not append the names again.
        VedioNames.Clear();
        VedioNames.Add("gg.mp4");
        VedioNames.Add("EasyMovieTexture.mp4");
        VedioNames.Add("ed_1024_512kb.mp4");
        VedioNames.Add("my.mp4");
    }

    void Update()
    {

    }




}
