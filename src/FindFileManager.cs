/*
 * Finds downloaded media under Application.persistentDataPath and stores full file paths in public
 * lists and fixed-size string arrays that other scripts read through the static _instance.
 * FindFile (the GameData.LessonID folder) and FindFreeLesson (all course folders, filtered by item
 * IDs) fill the lesson fields, and FindHomework fills the homework fields. A folder is routed by a
 * numeric code in its name, and its subfolders are routed by their position in name order from
 * Sorted. The fill methods only append to lists and overwrite array slots, so the matching Clear
 * method should run before each fresh scan. CheckFreeLesson compares how many lesson fields were
 * filled with the number of item IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Only paths are stored. No file is opened, so whether a listed file can actually be played is not
/// checked here.
/// </summary>
public class FindFileManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start rather than Awake, so it stays null until this component's Start has run.
	/// A script that reads it from its own Awake, or from a Start that Unity happens to call
	/// earlier, gets null. With two instances in a scene, the one whose Start runs last is kept.
	/// </summary>
	public static FindFileManager _instance;

    #region 有歌唱表演
    /// <summary>
    /// Paths of every file lying directly in the top-level folder whose name carries "100", in the
    /// order GetFiles returns them. Subfolders of that folder are not read.
    /// </summary>
    public List<string> List_HappySing = new List<string>();
    #endregion

    #region 快乐演奏一Q
    /// <summary>
    /// Filled from the "101" folder's subfolder at sorted position 0. Every file there is kept,
    /// whatever its type.
    /// </summary>
    public List<string> List_HappyPlay1ShiFanZou = new List<string>();
    /// <summary>
    /// Two-slot arrays hold [0] the path containing ".mp4" and [1] the path containing "MIDI". A
    /// slot stays null when no file matches.
    /// </summary>
    public string[] Arr_HappyPlay1GenZou1 = new string[2];
    /// <summary>
    /// Every file of the "101" subfolder at sorted position 2, of any type.
    /// </summary>
    public List<string> List_HappyPlay1GenZou2 = new List<string>();
    public string[] Arr_HappyPlay1WanZou1 = new string[2];
    /// <summary>
    /// Four-slot arrays hold [0] ".mp4", [1] "Point", [2] "MIDI" and [3] ".png" or ".jpg". Files
    /// matching none of these are dropped.
    /// </summary>
    public string[] Arr_HappyPlay1WanZou2 = new string[4];
    #endregion

    #region 听辨
    /// <summary>
    /// Files lying directly in the "102" folder.
    /// </summary>
    public List<string> List_ListenEar = new List<string>();
    #endregion

    #region 快乐演奏二Q
    /// <summary>
    /// The "103" folder uses nine sorted subfolders. Position 0 fills this list, positions 1 to 4
    /// fill the _Q1 fields, and positions 5 to 8 fill the _Q2 fields in the same pattern: two-slot,
    /// keep-all list, two-slot, four-slot.
    /// </summary>
    public List<string> List_HappyPlay2ShiFanZou = new List<string>();
    public string[] Arr_HappyPlay2GenZou1_Q1 = new string[2];
    public List<string> List_HappyPlay2GenZou2_Q1 = new List<string>();
    public string[] Arr_HappyPlay2WanZou1_Q1 = new string[2];
    public string[] Arr_HappyPlay2WanZou2_Q1 = new string[4];

    /// <summary>
    /// The _Q2 fields are filled only by FindFile. FindFreeLesson stops at position 4, and
    /// CheckFreeLesson does not count these fields.
    /// </summary>
    public string[] Arr_HappyPlay2GenZou1_Q2 = new string[2];
    public List<string> List_HappyPlay2GenZou2_Q2 = new List<string>();
    public string[] Arr_HappyPlay2WanZou1_Q2 = new string[2];
    public string[] Arr_HappyPlay2WanZou2_Q2 = new string[4];
    #endregion

    #region 音乐鉴赏
    /// <summary>
    /// Files lying directly in the "104" folder.
    /// </summary>
    public List<string> List_MusicAppreciate = new List<string>();
    #endregion

    #region 节奏训练
    /// <summary>
    /// Position 0 of the "105" folder's sorted subfolders. Arr_RhythmWanZou below takes position 1
    /// with the four-slot layout.
    /// </summary>
    public List<string> List_RhythmShiFanZou = new List<string>();
    public string[] Arr_RhythmWanZou = new string[4];
    #endregion

    #region 作业节奏训练
    /// <summary>
    /// Homework fields are filled only by FindHomework, from a "109" subfolder inside a "107"
    /// folder: position 0 goes into this list and position 1 into the four-slot array. They are
    /// reset by ClearAllListByHomework, not by ClearAllListByLesson.
    /// </summary>
    public List<string> List_HomeworkRhythm_ShiFan = new List<string>();
    public string[] Arr_HomeworkRhythm_WanZou = new string[4];
    #endregion

    #region 作业音乐游戏

    /// <summary>
    /// Same layout as the "109" fields, taken from a "110" subfolder of a "107" folder.
    /// </summary>
    public List<string> List_HomeworkMusic_ShiFan = new List<string>();
    public string[] Arr_HomeworkMusic_WanZou = new string[4];

    #endregion

    /// <summary>
    /// Only registers the instance. Nothing is scanned here, so the fields stay empty until one of
    /// the Find methods is called.
    /// </summary>
    void Start()
    {
		_instance=this;
    }
    /// <summary>
    /// 子文件夹按名称排序：下载时按服务器的顺序创建，而文件系统列出的顺序不一定是名称顺序
    /// </summary>
    static DirectoryInfo[] Sorted(DirectoryInfo dir)
    {
        DirectoryInfo[] dirs = dir.GetDirectories();
        // Ordinal comparison orders names by character code, digit by digit, so "1", "10", "2"
        // sort in that order rather than numerically. Positions follow the intended numbering only
        // when names have equal width, such as "01" to "09". Ordinal order also does not change
        // with the device's culture settings.
        Array.Sort(dirs, (a, b) => string.CompareOrdinal(a.Name, b.Name));
        return dirs;
    }

    /// <summary>
    /// 检查当前课程目录是否存在
    /// </summary>
    public bool FindCourse(string LessonID)
    {
		// Builds the same path as FindFile and FindHomework, with a plain "/" separator. Only the
		// folder's existence is checked, so an empty or half-filled lesson folder still returns
		// true.
		string mPathAddress=Application.persistentDataPath+"/"+LessonID;
        if (Directory.Exists(mPathAddress))
        {
            Debuger.Log("课程存在");
            return true;
        }
        else
        {
            Debuger.Log("课程不存在");
            return false;
        }
    }

	/// <summary>
	/// Reads the folder of GameData.LessonID, which must be set first, and fills the lesson fields.
	/// When the folder is missing, the method returns having changed nothing and logged nothing.
	/// Top-level folders arrive in GetDirectories order, which only affects list order. If two
	/// folders carry the same code, their list entries are concatenated and the later folder's
	/// array slots overwrite the earlier folder's.
	/// </summary>
	public void FindFile()
    {
		string mPathAddress=Application.persistentDataPath+"/"+GameData.LessonID;
        if (Directory.Exists(mPathAddress))
        {
            Debuger.Log("课程存在");
			DirectoryInfo mDir = new DirectoryInfo (mPathAddress);
			foreach(DirectoryInfo mDir01 in mDir.GetDirectories())
			{
                Debuger.Log("文件夹01：" + mDir01.Name);
                // Paths are built by concatenation from persistentDataPath rather than taken from
                // DirectoryInfo.FullName, so the parts added here are always joined with "/".
                string mPathAddress01 = mPathAddress+ "/" + mDir01.Name;

                // IndexOf(...) > 0 needs the code after the first character: "L100" matches, but a
                // name starting with "100" reaches no branch and is skipped. Codes are tried from
                // "100" to "105" in order. A name containing two codes is handled only as the
                // first one found: for example, "A100105" goes to the "100" branch.
                if (mDir01.Name.IndexOf("100") > 0)
                {
                    foreach (FileInfo mFile01 in mDir01.GetFiles())
                    {
                        string mPath=mPathAddress01 + "/" + mFile01.Name;
                        List_HappySing.Add(mPath);
                        Debuger.Log("文件01：" + mPath + "\n文件名：" + mFile01.Name);
                    }
                }
                else if (mDir01.Name.IndexOf("101") > 0)
                {
                    // Subfolders are told apart by their position when sorted by name (Sorted), not
                    // by their names. 0 is the demo, 1 the first follow part, 2 the second follow
                    // part, 3 and 4 the two accompaniment parts. Renaming folders so they sort
                    // differently moves files into the wrong slots, and any folder past index 4 is
                    // ignored.
                    int mFolderIndex = 0;
                    // Only subfolders are read here. Files lying directly in the "101" folder are
                    // not collected, and folders nested below each subfolder are not searched.
                    foreach (DirectoryInfo mDir02 in Sorted(mDir01))
                    {
                        switch (mFolderIndex)
                        {
                            case 0:
                                // All files are kept, whatever their type, in GetFiles order.
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    List_HappyPlay1ShiFanZou.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 1:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    // The tests run on the whole path, not only the file name, and
                                    // they are independent ifs. A path containing both ".mp4" and
                                    // "MIDI", even through a folder name, fills both slots. When
                                    // several files pass one test, the file GetFiles lists last
                                    // keeps the slot.
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay1GenZou1[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay1GenZou1[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 2:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    // Unlike the array cases, this position keeps every file, so
                                    // the list can hold any number of paths of any type.
                                    List_HappyPlay1GenZou2.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Position 3 uses the same two-slot tests as position 1 and writes to
                            // Arr_HappyPlay1WanZou1.
                            case 3:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay1WanZou1[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay1WanZou1[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 4:
                                // The four tests are independent, so one file can fill several
                                // slots. A slot with no match stays null after
                                // ClearAllListByLesson, or keeps the previous scan's path if that
                                // reset was skipped.
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay1WanZou2[0] = mPath;
                                    }
                                    // A path containing "Point" anywhere fills slot 1, even if it
                                    // also holds ".mp4" or an image extension, because every test
                                    // still runs.
                                    if (mPath.IndexOf("Point") > 0)
                                    {
                                        Arr_HappyPlay1WanZou2[1] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay1WanZou2[2] = mPath;
                                    }
                                    // Either image extension goes to slot 3. When both a .png and
                                    // a .jpg are present, the one GetFiles lists later wins.
                                    if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                    {
                                        Arr_HappyPlay1WanZou2[3] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Sorted positions 5 and above fall here and are ignored.
                            default:
                                break;
                        }
                        // Incremented after every subfolder, including ignored ones, so each case
                        // number stays tied to the sorted position.
                        mFolderIndex++;
                    }
                }
				else if (mDir01.Name.IndexOf("102") > 0)
				{
					// Only files directly in the "102" folder are read. Its subfolders are not.
					foreach (FileInfo mFile01 in mDir01.GetFiles())
					{
						string mPath=mPathAddress01 + "/" + mFile01.Name;
                        List_ListenEar.Add(mPath);
						Debuger.Log("文件02："+mPath+"\n文件名："+mFile01.Name);
					}
				}
				else if (mDir01.Name.IndexOf("103") > 0)
				{
                    // Same positional scheme as "101", extended to nine positions. Sorted's
                    // ordinal order applies, so with ten or more subfolders a name such as "10"
                    // sorts between "1" and "2".
                    int mFolderIndex = 0;
					foreach (DirectoryInfo mDir02 in Sorted(mDir01))
					{
                        switch (mFolderIndex)
                        {
                            case 0:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    List_HappyPlay2ShiFanZou.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 1:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2GenZou1_Q1[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2GenZou1_Q1[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // A keep-all list, as at position 2 of the "101" folder.
                            case 2:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    List_HappyPlay2GenZou2_Q1.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 3:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2WanZou1_Q1[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2WanZou1_Q1[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Four-slot layout, using the same independent whole-path tests as in
                            // the "101" block.
                            case 4:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q1[0] = mPath;
                                    }
                                    if (mPath.IndexOf("Point") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q1[1] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q1[2] = mPath;
                                    }
                                    if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q1[3] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Positions 5 to 8 repeat the roles of 1 to 4 for the _Q2 fields: 5 is
                            // two-slot, 6 is a keep-all list, 7 is two-slot, and 8 is four-slot.
                            case 5:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2GenZou1_Q2[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2GenZou1_Q2[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 6:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    List_HappyPlay2GenZou2_Q2.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 7:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2WanZou1_Q2[0] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2WanZou1_Q2[1] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            case 8:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q2[0] = mPath;
                                    }
                                    if (mPath.IndexOf("Point") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q2[1] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q2[2] = mPath;
                                    }
                                    if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                    {
                                        Arr_HappyPlay2WanZou2_Q2[3] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Positions 9 and above are ignored.
                            default:
                                break;
                        }
                        mFolderIndex++;
					}
				}
				else if (mDir01.Name.IndexOf("104") > 0)
				{
					// Only files directly in the "104" folder are read. Its subfolders are not.
					foreach (FileInfo mFile01 in mDir01.GetFiles())
					{
						string mPath=mPathAddress01 + "/" + mFile01.Name;
                        List_MusicAppreciate.Add(mPath);
						Debuger.Log("文件02："+mPath+"\n文件名："+mFile01.Name);
					}
				}
				else if (mDir01.Name.IndexOf("105") > 0)
				{
                    // Only positions 0 and 1 are used. Any later sorted subfolders are skipped.
                    int mFolderIndex = 0;
					foreach (DirectoryInfo mDir02 in Sorted(mDir01))
					{
                        switch (mFolderIndex)
                        {
                            case 0:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    List_RhythmShiFanZou.Add(mPath);
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            // Position 1 fills the four-slot Arr_RhythmWanZou. Because the tests
                            // are independent, one file can fill several slots.
                            case 1:
                                foreach (FileInfo mFile02 in mDir02.GetFiles())
                                {
                                    string mPath = mPathAddress01 + "/" + mDir02.Name + "/" + mFile02.Name;
                                    if (mPath.IndexOf(".mp4") > 0)
                                    {
                                        Arr_RhythmWanZou[0] = mPath;
                                    }
                                    if (mPath.IndexOf("Point") > 0)
                                    {
                                        Arr_RhythmWanZou[1] = mPath;
                                    }
                                    if (mPath.IndexOf("MIDI") > 0)
                                    {
                                        Arr_RhythmWanZou[2] = mPath;
                                    }
                                    if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                    {
                                        Arr_RhythmWanZou[3] = mPath;
                                    }
                                    Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                }
                                break;
                            default:
                                break;
                        }
                        mFolderIndex++;
					}
				}
				else{
				}
			}
        }
	}

    /// <summary>
    /// Reads homework media for GameData.LessonID. Within the lesson folder it looks only at
    /// top-level folders containing "107", then at their subfolders containing "109" (the
    /// HomeworkRhythm fields) or "110" (the HomeworkMusic fields). Each of these uses the "105"
    /// scheme: sorted position 0 goes into a keep-all list and position 1 into a four-slot array.
    /// Unlike FindFile, it logs when the lesson folder is missing.
    /// </summary>
    public void FindHomework()
    {
        string mPathAddress = Application.persistentDataPath + "/" + GameData.LessonID;
        Debuger.Log("address: "+mPathAddress);
        if (Directory.Exists(mPathAddress))
        {
            Debuger.Log("课程存在");
            DirectoryInfo mDir = new DirectoryInfo(mPathAddress);
            foreach (DirectoryInfo mDir01 in mDir.GetDirectories())
            {
                Debuger.Log("文件夹01：" + mDir01.Name);

                // Same > 0 rule as FindFile: the code must not be at the start of the name. Files
                // lying directly in the "107" folder, or in its subfolders other than "109" and
                // "110", are not collected.
                if (mDir01.Name.IndexOf("107") > 0)
                {
                    string mPathAddress02 = mPathAddress + "/" + mDir01.Name;
                    Debuger.Log("address: " + mPathAddress02);
                    foreach (DirectoryInfo mDir02 in mDir01.GetDirectories())
                    {
                        // Separate ifs rather than else-if, so a subfolder whose name contains
                        // both "109" and "110" fills both sets of homework fields.
                        if (mDir02.Name.IndexOf("109") > 0)
                        {
                            string mPathAddress03 = mPathAddress02 + "/" + mDir02.Name;
                            Debuger.Log("address01: " + mPathAddress03);
                            int mFolderIndex = 0;
                            // Position in name order, not the name itself, selects the fields, so
                            // the ordering rules at Sorted apply here too.
                            foreach (DirectoryInfo mDir03 in Sorted(mDir02))
                            {
                                // Paths are built from the subfolder path, which gives the same
                                // shape as the paths FindFile stores.
                                string mPathAddress04 = mPathAddress03 + "/" + mDir03.Name;
                                switch (mFolderIndex)
                                {
                                    case 0:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress04 + "/" + mFile02.Name;
                                            List_HomeworkRhythm_ShiFan.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 1:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress04 + "/" + mFile02.Name;
                                            // Logged before the tests, so files that fill no slot
                                            // still show in the log.
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                            // Independent tests on the whole path: one file can
                                            // fill several slots, and the last file GetFiles lists
                                            // wins each slot.
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HomeworkRhythm_WanZou[0] = mPath;
                                            }
                                            if (mPath.IndexOf("Point") > 0)
                                            {
                                                Arr_HomeworkRhythm_WanZou[1] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HomeworkRhythm_WanZou[2] = mPath;
                                            }
                                            if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                            {
                                                Arr_HomeworkRhythm_WanZou[3] = mPath;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                mFolderIndex++;
                            }
                        }

                        // Mirrors the "109" block for the HomeworkMusic fields.
                        if (mDir02.Name.IndexOf("110") > 0)
                        {
                            string mPathAddress03 = mPathAddress02 + "/" + mDir02.Name;
                            Debuger.Log("address01: " + mPathAddress03);
                            int mFolderIndex = 0;
                            foreach (DirectoryInfo mDir03 in Sorted(mDir02))
                            {
                                string mPathAddress04 = mPathAddress03 + "/" + mDir03.Name;
                                switch (mFolderIndex)
                                {
                                    case 0:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress04 + "/" + mFile02.Name;
                                            List_HomeworkMusic_ShiFan.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 1:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress04 + "/" + mFile02.Name;
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HomeworkMusic_WanZou[0] = mPath;
                                            }
                                            if (mPath.IndexOf("Point") > 0)
                                            {
                                                Arr_HomeworkMusic_WanZou[1] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HomeworkMusic_WanZou[2] = mPath;
                                            }
                                            if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                            {
                                                Arr_HomeworkMusic_WanZou[3] = mPath;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                mFolderIndex++;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Debuger.Log("课程不存在");
        }
    }

    /// <summary>
    /// Searches all of persistentDataPath instead of one lesson folder: each top-level folder, then
    /// each of its subfolders whose name contains one of the item IDs. A matching subfolder is
    /// routed with the same codes and positions as in FindFile, and its results are appended to the
    /// same lesson fields. Nothing is cleared first, so ClearAllListByLesson should precede this
    /// call when the fields must reflect only this call.
    /// </summary>
    public void FindFreeLesson(List<string> List_ItemID)
    {
        string mPathAddress = Application.persistentDataPath;
        DirectoryInfo mDir = new DirectoryInfo(mPathAddress);
        // GetDirectories here returns every folder under persistentDataPath. Folders without a
        // matching subfolder contribute nothing.
        foreach (DirectoryInfo mDir01 in mDir.GetDirectories())
        {
            string mPathAddress01 = mPathAddress + "/" + mDir01.Name;
            Debuger.Log("path01：" + mPathAddress01);
            // Only second-level names are tested against the IDs; the top-level folder name is not
            // checked. Files at either level outside a matching subfolder are not collected.
            foreach (DirectoryInfo mDir02 in mDir01.GetDirectories())
            {
                string mPathAddress02 = mPathAddress01 + "/" + mDir02.Name;
                Debuger.Log("path02：" + mPathAddress02);
                for (int i = 0; i < List_ItemID.Count; i++)
                {
                    string mItemID = List_ItemID[i];

                    // >= 0 lets an ID match anywhere in the name, including at its start, while
                    // the code tests below still need > 0. A subfolder whose name contains two
                    // listed IDs is processed once for each, so its files are appended twice.
                    if (mDir02.Name.IndexOf(mItemID) >= 0)
                    {
                        // For example, with ID "A7" and subfolder "A7100", the ID matches at index
                        // 0 and "100" is found at index 2, so the subfolder's files go to
                        // List_HappySing.
                        if (mDir02.Name.IndexOf("100") > 0)
                        {
                            foreach (FileInfo mFile01 in mDir02.GetFiles())
                            {
                                string mPath = mPathAddress02 + "/" + mFile01.Name;
                                List_HappySing.Add(mPath);
                                Debuger.Log("文件01：" + mPath + "\n文件名：" + mFile01.Name);
                            }
                        }
                        else if (mDir02.Name.IndexOf("101") > 0)
                        {
                            int mFolderIndex = 0;
                            // Positions 0 to 4, as in FindFile's "101" block.
                            foreach (DirectoryInfo mDir03 in Sorted(mDir02))
                            {
                                switch (mFolderIndex)
                                {
                                    case 0:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            List_HappyPlay1ShiFanZou.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 1:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay1GenZou1[0] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay1GenZou1[1] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 2:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            List_HappyPlay1GenZou2.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 3:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay1WanZou1[0] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay1WanZou1[1] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 4:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay1WanZou2[0] = mPath;
                                            }
                                            if (mPath.IndexOf("Point") > 0)
                                            {
                                                Arr_HappyPlay1WanZou2[1] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay1WanZou2[2] = mPath;
                                            }
                                            if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                            {
                                                Arr_HappyPlay1WanZou2[3] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                mFolderIndex++;
                            }
                        }
                        else if (mDir02.Name.IndexOf("102") > 0)
                        {
                            foreach (FileInfo mFile01 in mDir02.GetFiles())
                            {
                                string mPath = mPathAddress02 + "/" + mFile01.Name;
                                List_ListenEar.Add(mPath);
                                Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile01.Name);
                            }
                        }
                        else if (mDir02.Name.IndexOf("103") > 0)
                        {
                            int mFolderIndex = 0;
                            // Only positions 0 to 4 are handled here, so sorted subfolders 5 to 8
                            // are skipped and the _Q2 fields are left unchanged.
                            foreach (DirectoryInfo mDir03 in Sorted(mDir02))
                            {
                                switch (mFolderIndex)
                                {
                                    case 0:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            List_HappyPlay2ShiFanZou.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 1:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay2GenZou1_Q1[0] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay2GenZou1_Q1[1] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 2:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            List_HappyPlay2GenZou2_Q1.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 3:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay2WanZou1_Q1[0] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay2WanZou1_Q1[1] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 4:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_HappyPlay2WanZou2_Q1[0] = mPath;
                                            }
                                            if (mPath.IndexOf("Point") > 0)
                                            {
                                                Arr_HappyPlay2WanZou2_Q1[1] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_HappyPlay2WanZou2_Q1[2] = mPath;
                                            }
                                            if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                            {
                                                Arr_HappyPlay2WanZou2_Q1[3] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                mFolderIndex++;
                            }
                        }
                        else if (mDir02.Name.IndexOf("104") > 0)
                        {
                            foreach (FileInfo mFile01 in mDir02.GetFiles())
                            {
                                string mPath = mPathAddress02 + "/" + mFile01.Name;
                                List_MusicAppreciate.Add(mPath);
                                Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile01.Name);
                            }
                        }
                        else if (mDir02.Name.IndexOf("105") > 0)
                        {
                            int mFolderIndex = 0;
                            // Positions 0 and 1 only, as in FindFile.
                            foreach (DirectoryInfo mDir03 in Sorted(mDir02))
                            {
                                switch (mFolderIndex)
                                {
                                    case 0:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            List_RhythmShiFanZou.Add(mPath);
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    case 1:
                                        foreach (FileInfo mFile02 in mDir03.GetFiles())
                                        {
                                            string mPath = mPathAddress02 + "/" + mDir03.Name + "/" + mFile02.Name;
                                            if (mPath.IndexOf(".mp4") > 0)
                                            {
                                                Arr_RhythmWanZou[0] = mPath;
                                            }
                                            if (mPath.IndexOf("Point") > 0)
                                            {
                                                Arr_RhythmWanZou[1] = mPath;
                                            }
                                            if (mPath.IndexOf("MIDI") > 0)
                                            {
                                                Arr_RhythmWanZou[2] = mPath;
                                            }
                                            if (mPath.IndexOf(".png") > 0 || mPath.IndexOf(".jpg") > 0)
                                            {
                                                Arr_RhythmWanZou[3] = mPath;
                                            }
                                            Debuger.Log("文件02：" + mPath + "\n文件名：" + mFile02.Name);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                mFolderIndex++;
                            }
                        }
                        else
                        {
                            // Reached when the subfolder matched an ID but has no code after its
                            // first character. The break leaves the ID loop for this subfolder, so
                            // later IDs are not tested against it, and the scan moves on to the
                            // next subfolder.
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts filled fields, not folders. Each of the 15 checked lesson fields adds one when it has
    /// an entry (for an array, any non-null slot), and the result is true only when that count
    /// equals List_ItemID.Count; the IDs themselves are not read. For example, IDs for a "100"
    /// folder and a "102" folder fill List_HappySing and List_ListenEar, giving 2 = 2 and true. One
    /// "101" ID whose five subfolders all have files gives 5 against 1, which is false. The _Q2 and
    /// homework fields are not counted.
    /// </summary>
    public bool CheckFreeLesson(List<string> List_ItemID)
    {
        int mNum = 0;
        if (List_HappySing.Count > 0) {
            mNum++;
        }
        if (List_HappyPlay1ShiFanZou.Count > 0)
        {
            mNum++;
        }
        // Array.Exists with p != null counts a two- or four-slot array once any single slot is
        // set, so a partly filled array counts the same as a full one.
        if (Array.Exists(Arr_HappyPlay1GenZou1, p => p != null))
        {
            mNum++;
        }
        if (List_HappyPlay1GenZou2.Count > 0)
        {
            mNum++;
        }
        if (Array.Exists(Arr_HappyPlay1WanZou1, p => p != null))
        {
            mNum++;
        }
        if (Array.Exists(Arr_HappyPlay1WanZou2, p => p != null))
        {
            mNum++;
        }
        if (List_HappyPlay2ShiFanZou.Count > 0)
        {
            mNum++;
        }
        if (Array.Exists(Arr_HappyPlay2GenZou1_Q1, p => p != null))
        {
            mNum++;
        }
        if (List_HappyPlay2GenZou2_Q1.Count > 0)
        {
            mNum++;
        }
        if (Array.Exists(Arr_HappyPlay2WanZou1_Q1, p => p != null))
        {
            mNum++;
        }
        if (Array.Exists(Arr_HappyPlay2WanZou2_Q1, p => p != null))
        {
            mNum++;
        }
        if (List_ListenEar.Count > 0)
        {
            mNum++;
        }
        if (List_MusicAppreciate.Count > 0)
        {
            mNum++;
        }
        if (List_RhythmShiFanZou.Count > 0)
        {
            mNum++;
        }
        if (Array.Exists(Arr_RhythmWanZou, p => p != null))
        {
            mNum++;
        }
        // Works on whatever the fields hold now, so it should follow ClearAllListByLesson and
        // FindFreeLesson. Leftovers from an earlier scan raise the count.
        if (mNum != List_ItemID.Count)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lists are emptied in place, so other scripts holding a reference to one see it empty. Arrays
    /// are replaced by new null-filled arrays of the same size, so a reference taken earlier still
    /// holds the old paths. Homework fields are left as they are.
    /// </summary>
    public void ClearAllListByLesson()
    {
        List_HappySing.Clear();
        List_HappyPlay1ShiFanZou.Clear();
        Arr_HappyPlay1GenZou1 = new string[2];
        List_HappyPlay1GenZou2.Clear();
        Arr_HappyPlay1WanZou1 = new string[2];
        Arr_HappyPlay1WanZou2 = new string[4];
        List_HappyPlay2ShiFanZou.Clear();
        Arr_HappyPlay2GenZou1_Q1 = new string[2];
        List_HappyPlay2GenZou2_Q1.Clear();
        Arr_HappyPlay2WanZou1_Q1 = new string[2];
        Arr_HappyPlay2WanZou2_Q1 = new string[4];
        Arr_HappyPlay2GenZou1_Q2 = new string[2];
        List_HappyPlay2GenZou2_Q2.Clear();
        Arr_HappyPlay2WanZou1_Q2 = new string[2];
        Arr_HappyPlay2WanZou2_Q2 = new string[4];
        List_ListenEar.Clear();
        List_MusicAppreciate.Clear();
        List_RhythmShiFanZou.Clear();
        Arr_RhythmWanZou = new string[4];
    }
    /// <summary>
    /// Same reset pattern, for the four homework fields only. Call it before FindHomework, since
    /// that method appends to the lists and leaves unmatched array slots as they were.
    /// </summary>
    public void ClearAllListByHomework()
    {
        List_HomeworkRhythm_ShiFan.Clear();
        Arr_HomeworkRhythm_WanZou = new string[4];
        List_HomeworkMusic_ShiFan.Clear();
        Arr_HomeworkMusic_WanZou = new string[4];
    }
}
