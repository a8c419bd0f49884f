/*
 * Runs the in-class screen: it spawns a lesson-specific practice prefab under its own transform
 * and hands the matching spectrum component its number and note arrays. For lesson IDs with no
 * branch, it passes video and song paths from FindFileManager to the video panel and the teacher
 * player instead. LoadFlash01 to LoadFlash03 each record a follow-play mode in GameData, then
 * branch on GameData.LessonID. RefeashTimer later reaches the spawned component through its static
 * _instance, and DestroyFlash removes the spawned child by sibling index. It also toggles the tips
 * and evaluation panels and loads a sheet-music image while keeping its aspect ratio.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InClassManager : MonoBehaviour
{
    /// <summary>
    /// The teacher panel must carry a Player component, and the first child of the video panel must
    /// carry a VideoPlay component, for the fallback branches of the loaders.
    /// </summary>
    public Transform Panel_Teacher;
    public Transform Panel_PlayVideo;
    public Transform Panel_PlaySong;
    public Transform Panel_Screen;
    public GameObject panel_Evaluate;
    /// <summary>
    /// Prefab templates cloned by InitObj and never changed themselves. Which one is used depends
    /// on the loader called and the lesson ID.
    /// </summary>
    public GameObject B13_Flash;
    public GameObject C2_Flash;
    public GameObject C3_Flash;
    public GameObject C4_Flash;
    public GameObject C5_Flash;
    public GameObject C6_Flash;
    public GameObject C7_Flash;
    public GameObject C8_Flash;
    public GameObject C9_Flash;
    public GameObject B3_Flash;
    /// <summary>
    /// Target of both image loaders; its current width is kept and only its height is rescaled to
    /// fit the picture.
    /// </summary>
    public Image Img_SheetMusic;


    public Transform Panel_Tips;

    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run, and a later
    /// instance overwrites it.
    /// </summary>
    public static InClassManager _instance;
    void Start()
    {
        _instance = this;
    }
    public void OpenTips()
    {
        Panel_Tips.gameObject.SetActive(true);
    }
    public void Btn_ClickToCloseTips()
    {
        Panel_Tips.gameObject.SetActive(false);
        // Also deactivates the manager's own GameObject, so closing the tips hides everything this
        // component sits on, not only the tips panel.
        this.gameObject.SetActive(false);
    }
    public void LoadByIO(string path_Image)
    {
        // Reads the whole file into memory synchronously; a path that does not exist makes the
        // FileStream constructor throw before any texture is made.
        FileStream fs = new FileStream(path_Image, FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        int Width = 300;
        int height = 200;
        // The 300x200 size is only a starting value: LoadImage replaces the texture's dimensions
        // with those of the decoded image.
        Texture2D texture = new Texture2D(Width, height);
        texture.LoadImage(bytes);
        // An int width divided by a float width gives a float scale, e.g. a 1200 px wide picture
        // in a 600-unit-wide Image gives 2.
        float ratio = texture.width / Img_SheetMusic.rectTransform.sizeDelta.x;  //原图和Image的宽度之比
        // The rect covers the whole texture, and a pivot of Vector2.zero puts the sprite's pivot
        // at its bottom-left corner.
        Img_SheetMusic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        // Continuing the example, a 900 px tall picture becomes 450 units tall, so the picture
        // keeps its aspect ratio at the Image's fixed width.
        Img_SheetMusic.rectTransform.sizeDelta = new Vector2(Img_SheetMusic.rectTransform.sizeDelta.x, texture.height / ratio);
    }
    IEnumerator LoadImage(string path_Image)  //读取图片文件
    {
        WWW www = new WWW(path_Image);
        // Yielding the WWW suspends the coroutine until the request finishes, so the isDone check
        // after it normally takes the first branch.
        yield return www;
        if (www.isDone)
        {
            if (path_Image != null)
            {
                Texture2D tex = www.texture;
                // Same width ratio and height rescale as in LoadByIO.
                float ratio = tex.width / Img_SheetMusic.rectTransform.sizeDelta.x;  //原图和Image的宽度之比
                Img_SheetMusic.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                Img_SheetMusic.rectTransform.sizeDelta = new Vector2(Img_SheetMusic.rectTransform.sizeDelta.x, tex.height / ratio);
            }
            else
            {
                Debuger.Log("未读取到图片！");
            }
        }
        else
        {
            Debuger.Log("Loading..");
        }
    }
    public void OpenEva(int num)
    {
        panel_Evaluate.SetActive(true);
        // Shared flag that records whether the evaluation panel is open; CloseEva clears it again.
        GameData.isOpenEva = true;
    }
    public void CloseEva()
    {
        panel_Evaluate.SetActive(false);
        GameData.isOpenEva = false;
    }
    //加载类似贺岁练习的flash
    public void LoadFlash01()
    {
        // Set before any branch, so the follow-play mode is recorded even when no lesson group
        // matches and the video fallback runs.
        GameData.followPlayType = GameData.FollowPlayType.TOGETHER1;
        if (GameData.LessonID.Equals("2"))
        {
            // The first three lesson groups only spawn a prefab; no arrays are passed to any
            // spectrum component.
            InitObj(B13_Flash);
        }
        else if (GameData.LessonID.Equals("900"))
        {
            InitObj(B3_Flash);
        }
        else if (GameData.LessonID.Equals("172") || GameData.LessonID.Equals("598") || GameData.LessonID.Equals("947"))
        {
            InitObj(C2_Flash);
        }
        else if (GameData.LessonID.Equals("289") || GameData.LessonID.Equals("631"))
        {
            InitObj(C3_Flash);
            // Each number array has the same length as its matching note array, and both start
            // with a 0 entry.
            int[] NumberArr = new int[] { 0, 9, 10, 11, 9, 10, 11, 11, 10, 9, 11, 10, 9 };
            int[] NoteArr = new int[] { 0, 39, 41, 43, 39, 41, 43, 43, 41, 39, 43, 41, 39 };
            // PinaoFlashOneSpectrum._instance must already be set when this runs, because the call
            // is made without a null check.
            PinaoFlashOneSpectrum._instance.Init(NumberArr, NoteArr);
        }
        else if (GameData.LessonID.Equals("376") || GameData.LessonID.Equals("632"))
        {
            InitObj(C4_Flash);
            int[] NumberArr_L = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 9, 10, 10, 9, 9 };
            int[] NumberArr_R = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 10, 9, 10, 9, 9 };
            int[] NoteArr_L = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 39, 41, 41, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 41, 39, 41, 39, 39 };
            // Arguments are both number arrays, left then right, followed by both note arrays in
            // the same order.
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("451") || GameData.LessonID.Equals("633"))
        {
            InitObj(C5_Flash);
            int[] NumberArr_L = new int[] { 0, 6, 6, 7, 7, 6, 6, 6, 6, 7, 7, 8, 8 };
            int[] NumberArr_R = new int[] { 0, 8, 8, 7, 7, 8, 8, 8, 8, 7, 7, 6, 6 };
            int[] NoteArr_L = new int[] { 0, 36, 36, 38, 38, 36, 36, 36, 36, 38, 38, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 39, 38, 38, 39, 39, 39, 39, 38, 38, 36, 36 };
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("1011") || GameData.LessonID.Equals("1335"))
        {
            InitObj(C6_Flash);
            int[] NumberArr_L1 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R1 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NumberArr_L2 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R2 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R1 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R2 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            // Arguments are the four number arrays in L1, R1, L2, R2 order, then the four note
            // arrays in that same order.
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1083") || GameData.LessonID.Equals("1402"))
        {
            InitObj(C7_Flash);
            // Lists in this branch differ in length: L1, R1 and R2 have 9 entries and L2 has 13,
            // each matched in length by its note list.
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 11, 10, 9, 10, 10 };
            int[] NumberArr_R1 = new int[] { 0, 8, 8, 7, 6, 7, 8, 7, 7 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 11, 10, 9, 9, 9, 10, 11, 10, 9 };
            int[] NumberArr_R2 = new int[] { 0, 11, 11, 10, 9, 10, 7, 8, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 43, 41, 39, 41, 41 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 38, 36, 38, 39, 38, 38 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 43, 41, 39, 39, 39, 41, 43, 41, 39 };
            int[] NoteArr_R2 = new int[] { 0, 43, 43, 41, 39, 41, 38, 39, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1167") || GameData.LessonID.Equals("1480"))
        {
            InitObj(C8_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1202") || GameData.LessonID.Equals("1554"))
        {
            InitObj(C9_Flash);
            // Here all four lists differ from each other in length (13, 12, 11 and 11 entries),
            // again matched one to one by the note lists.
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 11, 12, 9, 9, 10, 11, 12, 10, 11, 9 };
            int[] NumberArr_R1 = new int[] { 0, 9, 9, 11, 12, 9, 9, 10, 11, 12, 10, 9 };
            int[] NumberArr_L2 = new int[] { 0, 12, 10, 10, 11, 9, 9, 6, 7, 8, 10 };
            int[] NumberArr_R2 = new int[] { 0, 9, 9, 11, 12, 8, 7, 8, 10, 10, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 43, 46, 39, 39, 41, 43, 44, 41, 43, 39 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 43, 46, 39, 39, 41, 43, 44, 41, 39 };
            int[] NoteArr_L2 = new int[] { 0, 44, 41, 41, 43, 39, 39, 36, 38, 39, 41 };
            int[] NoteArr_R2 = new int[] { 0, 39, 39, 43, 46, 39, 38, 39, 41, 41, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else
        {
            // Fallback for any other lesson ID. Index 0 of the file list is used as a video and
            // index 1 as a song, each behind its own length check, so a one-entry list plays only
            // the video and an empty list plays nothing.
            if (FindFileManager._instance.Arr_HappyPlay1GenZou1.Length > 0)
            {
                string path_video = "file://" + FindFileManager._instance.Arr_HappyPlay1GenZou1[0];
                //视频不需要设置父物体，直接播放
                Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path_video);
            }
            if (FindFileManager._instance.Arr_HappyPlay1GenZou1.Length > 1)
            {
                string path_song = FindFileManager._instance.Arr_HappyPlay1GenZou1[1];
                Panel_Teacher.GetComponent<Player>().Play02(path_song);
            }
        }
    }
    //加载类似《扬鞭催马运粮忙》练习的flash
    public void LoadFlash02()
    {
        // Same shape as LoadFlash01, but with another mode, other lesson groups and another file
        // list in the fallback. For example, ID 631 spawns C2 here but C3 in LoadFlash01.
        GameData.followPlayType = GameData.FollowPlayType.TOGETHER2Q1;
        if (GameData.LessonID.Equals("212") || GameData.LessonID.Equals("631"))
        {
            InitObj(C2_Flash);
        }
        else if (GameData.LessonID.Equals("316") || GameData.LessonID.Equals("632"))
        {
            InitObj(C3_Flash);
            int[] NumberArr = new int[] { 0, 9, 10, 11, 9, 10, 11, 11, 10, 9, 11, 10, 9 };
            int[] NoteArr = new int[] { 0, 39, 41, 43, 39, 41, 43, 43, 41, 39, 43, 41, 39 };
            PinaoFlashOneSpectrum._instance.Init(NumberArr, NoteArr);
        }
        else if (GameData.LessonID.Equals("397") || GameData.LessonID.Equals("633"))
        {
            InitObj(C4_Flash);
            int[] NumberArr_L = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 9, 10, 10, 9, 9 };
            int[] NumberArr_R = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 10, 9, 10, 9, 9 };
            int[] NoteArr_L = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 39, 41, 41, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 41, 39, 41, 39, 39 };
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("474") || GameData.LessonID.Equals("1335"))
        {
            InitObj(C5_Flash);
            int[] NumberArr_L = new int[] { 0, 6, 6, 7, 7, 6, 6, 6, 6, 7, 7, 8, 8 };
            int[] NumberArr_R = new int[] { 0, 8, 8, 7, 7, 8, 8, 8, 8, 7, 7, 6, 6 };
            int[] NoteArr_L = new int[] { 0, 36, 36, 38, 38, 36, 36, 36, 36, 38, 38, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 39, 38, 38, 39, 39, 39, 39, 38, 38, 36, 36 };
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("1031") || GameData.LessonID.Equals("1402"))
        {
            InitObj(C6_Flash);
            int[] NumberArr_L1 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R1 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NumberArr_L2 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R2 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R1 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R2 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1105") || GameData.LessonID.Equals("1480"))
        {
            InitObj(C7_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 11, 10, 9, 10, 10 };
            int[] NumberArr_R1 = new int[] { 0, 8, 8, 7, 6, 7, 8, 7, 7 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 11, 10, 9, 9, 9, 10, 11, 10, 9 };
            int[] NumberArr_R2 = new int[] { 0, 11, 11, 10, 9, 10, 7, 8, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 43, 41, 39, 41, 41 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 38, 36, 38, 39, 38, 38 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 43, 41, 39, 39, 39, 41, 43, 41, 39 };
            int[] NoteArr_R2 = new int[] { 0, 43, 43, 41, 39, 41, 38, 39, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1183") || GameData.LessonID.Equals("1554"))
        {
            InitObj(C8_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1243"))
        {
            InitObj(C9_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 11, 12, 9, 9, 10, 11, 12, 10, 11, 9 };
            int[] NumberArr_R1 = new int[] { 0, 9, 9, 11, 12, 9, 9, 10, 11, 12, 10, 9 };
            int[] NumberArr_L2 = new int[] { 0, 12, 10, 10, 11, 9, 9, 6, 7, 8, 10 };
            int[] NumberArr_R2 = new int[] { 0, 9, 9, 11, 12, 8, 7, 8, 10, 10, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 43, 44, 39, 39, 41, 43, 44, 41, 43, 39 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 43, 44, 39, 39, 41, 43, 44, 41, 39 };
            int[] NoteArr_L2 = new int[] { 0, 44, 41, 41, 43, 39, 39, 36, 38, 39, 41 };
            int[] NoteArr_R2 = new int[] { 0, 39, 39, 43, 44, 39, 38, 39, 41, 41, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else
        {
            // Fallback reads the Q1 file list with the same layout: index 0 is the video and index
            // 1 is the song.
            if (FindFileManager._instance.Arr_HappyPlay2GenZou1_Q1.Length > 0)
            {
                string path_video = "file://" + FindFileManager._instance.Arr_HappyPlay2GenZou1_Q1[0];
                Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path_video);
            }
            if (FindFileManager._instance.Arr_HappyPlay2GenZou1_Q1.Length > 1)
            {
                string path_song = FindFileManager._instance.Arr_HappyPlay2GenZou1_Q1[1];
                Panel_Teacher.GetComponent<Player>().Play02(path_song);
            }
        }
    }
    //加载类似《扬鞭催马运粮忙》练习的flash
    public void LoadFlash03()
    {
        // Lesson groups here sit one prefab later than in LoadFlash02, e.g. 316/632 give C2 here
        // but C3 there, and no lesson ID reaches C9.
        GameData.followPlayType = GameData.FollowPlayType.TOGETHER2Q2;
        if (GameData.LessonID.Equals("316") || GameData.LessonID.Equals("632"))
        {
            InitObj(C2_Flash);
        }
        else if (GameData.LessonID.Equals("397") || GameData.LessonID.Equals("633"))
        {
            InitObj(C3_Flash);
            int[] NumberArr = new int[] { 0, 9, 10, 11, 9, 10, 11, 11, 10, 9, 11, 10, 9 };
            int[] NoteArr = new int[] { 0, 39, 41, 43, 39, 41, 43, 43, 41, 39, 43, 41, 39 };
            PinaoFlashOneSpectrum._instance.Init(NumberArr, NoteArr);
        }
        else if (GameData.LessonID.Equals("474") || GameData.LessonID.Equals("1335"))
        {
            InitObj(C4_Flash);
            int[] NumberArr_L = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 9, 10, 10, 9, 9 };
            int[] NumberArr_R = new int[] { 0, 9, 10, 11, 9, 10, 10, 11, 10, 9, 10, 9, 9 };
            int[] NoteArr_L = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 39, 41, 41, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 41, 43, 39, 41, 41, 43, 41, 39, 41, 39, 39 };
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("1031") || GameData.LessonID.Equals("1402"))
        {
            InitObj(C5_Flash);
            int[] NumberArr_L = new int[] { 0, 6, 6, 7, 7, 6, 6, 6, 6, 7, 7, 8, 8 };
            int[] NumberArr_R = new int[] { 0, 8, 8, 7, 7, 8, 8, 8, 8, 7, 7, 6, 6 };
            int[] NoteArr_L = new int[] { 0, 36, 36, 38, 38, 36, 36, 36, 36, 38, 38, 39, 39 };
            int[] NoteArr_R = new int[] { 0, 39, 39, 38, 38, 39, 39, 39, 39, 38, 38, 36, 36 };
            PinaoFlashDoubleSpectrum._instance.Init(NumberArr_L, NumberArr_R, NoteArr_L, NoteArr_R);
        }
        else if (GameData.LessonID.Equals("1105") || GameData.LessonID.Equals("1480"))
        {
            InitObj(C6_Flash);
            int[] NumberArr_L1 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R1 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NumberArr_L2 = new int[] { 0, 8, 8, 6, 8, 8, 6, 8, 7, 6, 7, 8, 6 };
            int[] NumberArr_R2 = new int[] { 0, 9, 11, 10, 9, 11, 10, 11, 9, 10, 11, 9, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R1 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 36, 39, 39, 36, 39, 38, 36, 38, 39, 36 };
            int[] NoteArr_R2 = new int[] { 0, 39, 43, 41, 39, 43, 41, 43, 39, 41, 43, 39, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1183") || GameData.LessonID.Equals("1554"))
        {
            InitObj(C7_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 11, 10, 9, 10, 10 };
            int[] NumberArr_R1 = new int[] { 0, 8, 8, 7, 6, 7, 8, 7, 7 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 11, 10, 9, 9, 9, 10, 11, 10, 9 };
            int[] NumberArr_R2 = new int[] { 0, 11, 11, 10, 9, 10, 7, 8, 9 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 43, 41, 39, 41, 41 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 38, 36, 38, 39, 38, 38 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 43, 41, 39, 39, 39, 41, 43, 41, 39 };
            int[] NoteArr_R2 = new int[] { 0, 43, 43, 41, 39, 41, 38, 39, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else if (GameData.LessonID.Equals("1243"))
        {
            InitObj(C8_Flash);
            int[] NumberArr_L1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R1 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NumberArr_L2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 9, 9, 10, 10, 9, 7 };
            int[] NumberArr_R2 = new int[] { 0, 9, 9, 10, 10, 11, 12, 13, 8, 7, 6, 7, 8 };
            int[] NoteArr_L1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R1 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            int[] NoteArr_L2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 39, 41, 41, 39, 38 };
            int[] NoteArr_R2 = new int[] { 0, 39, 39, 41, 41, 43, 44, 46, 39, 38, 36, 38, 39 };
            PinaoFlashFourSpectrum._instance.Init(NumberArr_L1, NumberArr_R1, NumberArr_L2, NumberArr_R2, NoteArr_L1, NoteArr_R1, NoteArr_L2, NoteArr_R2);
        }
        else
        {
            // Fallback reads the Q2 file list, again with the video at index 0 and the song at
            // index 1.
            if (FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2.Length > 0)
            {
                string path_video = "file://" + FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2[0];
                Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().GetPath(path_video);
            }
            if (FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2.Length > 1)
            {
                string path_song = FindFileManager._instance.Arr_HappyPlay2GenZou1_Q2[1];
                Panel_Teacher.GetComponent<Player>().Play02(path_song);
            }
        }
    }
    /// <summary>
    /// Clones a prefab template as the newest child of this transform, which is where DestroyFlash
    /// later looks for it.
    /// </summary>
    private void InitObj(GameObject Go)
    {
        GameObject flash = Instantiate(Go);
        // SetParent keeps the world position by default, so position and scale are reset in local
        // space afterwards. This centers the copy on its parent's origin at unit scale.
        flash.transform.SetParent(this.transform);
        flash.SetActive(true);
        flash.transform.localPosition = Vector3.zero;
        flash.transform.localScale = Vector3.one;
        // Forces the copy to 800 by 500 whatever the template's size; the prefab root must have a
        // RectTransform, or GetComponent returns null and this line throws.
        flash.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 500);
    }
    //删除对应B13的Flash
    public void DestroyFlash()
    {
        // Expects the spawned flash to be the fourth child, after three fixed ones. With three or
        // fewer children nothing happens, and each call removes one child at most. Destroy takes
        // effect at the end of the frame, so childCount still counts the child until then.
        if (this.transform.childCount > 3)
        {
            Destroy(this.transform.GetChild(3).gameObject);
        }
    }
    /// <summary>
    /// Passes a timer refresh to the component behind the current lesson, using the same lesson
    /// groups as LoadFlash01. Each call is skipped when that component's static _instance is null,
    /// and any other ID does nothing.
    /// </summary>
    public void RefeashTimer()
    {
        if (GameData.LessonID.Equals("2"))
        {
            if (PinaoFlash._instance != null)
            {
                PinaoFlash._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("900"))
        {
            // Lesson 900 and the 947/172/598 group both go to ElasticPinao, not to a spectrum
            // component.
            if (ElasticPinao._instance != null)
            {
                ElasticPinao._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("947") || GameData.LessonID.Equals("172") || GameData.LessonID.Equals("598"))
        {
            if (ElasticPinao._instance != null)
            {
                ElasticPinao._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("289") || GameData.LessonID.Equals("631"))
        {
            if (PinaoFlashOneSpectrum._instance != null)
            {
                PinaoFlashOneSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("376") || GameData.LessonID.Equals("632"))
        {
            if (PinaoFlashDoubleSpectrum._instance != null)
            {
                PinaoFlashDoubleSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("451") || GameData.LessonID.Equals("633"))
        {
            if (PinaoFlashDoubleSpectrum._instance != null)
            {
                PinaoFlashDoubleSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("1011") || GameData.LessonID.Equals("1335"))
        {
            // All four lesson groups that LoadFlash01 sends to four-list prefabs refresh
            // PinaoFlashFourSpectrum.
            if (PinaoFlashFourSpectrum._instance != null)
            {
                PinaoFlashFourSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("1083") || GameData.LessonID.Equals("1402"))
        {
            if (PinaoFlashFourSpectrum._instance != null)
            {
                PinaoFlashFourSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("1167") || GameData.LessonID.Equals("1480"))
        {
            if (PinaoFlashFourSpectrum._instance != null)
            {
                PinaoFlashFourSpectrum._instance.RefreshTime();
            }
        }
        else if (GameData.LessonID.Equals("1202") || GameData.LessonID.Equals("1554"))
        {
            if (PinaoFlashFourSpectrum._instance != null)
            {
                PinaoFlashFourSpectrum._instance.RefreshTime();
            }
        }
    }
}
