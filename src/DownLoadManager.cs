/*
 * Downloads a course's resource files into the app's persistent data folder, copying the server's
 * chapter tree as folders. ClickToDownLoad resets the state and starts two requests at once: one
 * for the total file count, which drives the progress label, and one for the course tree. The tree
 * response fills the Dic_ dictionaries. CreateFile turns them into directories, and GetSavePath
 * uses them to find each file's folder. GetResources then fetches each leaf's download details one
 * at a time and DownLoadFile writes the bytes. Once DownLoadNum reaches FileCount,
 * FinishedDownload switches the parent CourseItem to its finished state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.IO;
/// <summary>
/// Needs a CourseItem on the parent transform: the course id is read from it and every status
/// change is written back to it.
/// </summary>
public class DownLoadManager : MonoBehaviour {
  
    /// <summary>
    /// Holds the course's own id and name from detail.part, so it has one entry per run.
    /// </summary>
    public Dictionary<string, string> Dic_parentFile = new Dictionary<string, string>();
    /// <summary>
    /// Maps each top-level node id to its type; each entry becomes a folder named "id,type"
    /// directly under the course folder.
    /// </summary>
    public  Dictionary<string, string> Dic_son01File = new Dictionary<string, string>();
    /// <summary>
    /// Maps second-level nodes that have children, keyed "parentId,id" with the type as the value,
    /// for example "5,8" to "2". The folder name is the key plus ",type", giving "5,8,2".
    /// </summary>
    public Dictionary<string, string> Dic_son02File = new Dictionary<string, string>();
    /// <summary>
    /// Maps third-level nodes that have children, keyed like Dic_son02File. The first part of the
    /// key matches the second part of a Dic_son02File key.
    /// </summary>
    public Dictionary<string, string> Dic_son03File = new Dictionary<string, string>();
    /// <summary>
    /// Maps each leaf id to its parent id; GetSavePath reads it to find the folder a file belongs
    /// in.
    /// </summary>
    public Dictionary<string, string> Dic_File = new Dictionary<string, string>();
    /// <summary>
    /// Maps each leaf id, as an int, to its type. GetResources walks it to request each file, and
    /// the type picks the branch in GetResourcesPath.
    /// </summary>
    public Dictionary<int, string> Dic_FileInfo = new Dictionary<int, string>();
    public Text Tx_DownTips;

    /// <summary>
    /// Counts files written and found on disk during this run; ClickToDownLoad resets it to 0.
    /// </summary>
    private int DownLoadNum;
    /// <summary>
    /// Holds the total reported by the server. It is set only when that response has a detail and
    /// is not reset by ClickToDownLoad.
    /// </summary>
    private int FileCount;

    #region 字符串
    private string lessonName;
    /// <summary>
    /// Starts as the parent CourseItem's _id, then is replaced by detail.part.id from the course
    /// tree; that second value names the course folder.
    /// </summary>
    private string lessonID;
    /// <summary>
    /// These paths are working values for the course, level-1, level-2 and level-3 folders,
    /// overwritten on each loop pass of CreateFile.
    /// </summary>
    private string path_00;
    private string path_01;
    private string path_02;
    private string path_03;
    private string path_04;
    #endregion
    public void ClickToDownLoad()
    {
        //指定这个课程的下载状态
        transform.parent.GetComponent<CourseItem>().downloadState = DownloadState.ING;
        transform.parent.GetComponent<CourseItem>().ChangeToBtn_Stop();
        // Clears every dictionary so a repeat click rebuilds from scratch; otherwise Add would
        // throw on ids that are already present.
        Dic_parentFile.Clear();
        Dic_son01File.Clear();
        Dic_son02File.Clear();
        Dic_son03File.Clear();
        Dic_File.Clear();
        Dic_FileInfo.Clear();
        DownLoadNum = 0;
        lessonID = transform.parent.GetComponent<CourseItem>()._id.ToString();//获取Btn的父对象中课程的ID
        // Both coroutines start without waiting for each other, so either response can arrive
        // first.
        StartCoroutine(GetCourseByLessonId(GameData.GetCourseByLessonId + "id=" + lessonID));
        StartCoroutine(GetFileCountByLesson(GameData.GetFileCountByLesson + "id=" + lessonID));
    }
    //文件总数
    private IEnumerator GetFileCountByLesson(string url)
    {
        // On a 200 response, sets FileCount from detail and shows the label as "0 / FileCount". A
        // null detail still shows the label, with a message instead of a count, and leaves
        // FileCount as it was. Other codes only log the description.
        Debuger.Log("sdfsdf" + url);
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            Debuger.Log("WWW Error:" + w.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                if (jd["detail"]!=null)
                {
                    // int.Parse throws a FormatException on a non-numeric detail, which ends this
                    // coroutine.
                    FileCount = int.Parse(jd["detail"].ToString());
                    Tx_DownTips.gameObject.SetActive(true);
                    Tx_DownTips.text = "文件下载中：" + DownLoadNum.ToString() + " / " + FileCount.ToString();
                }
                else
                {
                    Tx_DownTips.gameObject.SetActive(true);
                    Tx_DownTips.text = "文件下载中，无法获取文件个数";
                }
               
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
    }
    void Update()
    {
        
    }
    /// <summary>
    /// 根据题目ID获取课程章节信息
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private IEnumerator GetCourseByLessonId(string url)
    {
        // Fetches the course tree and sorts its nodes into the dictionaries. A node with children
        // becomes a folder entry, and a childless node at level 2, 3 or 4 becomes a file in
        // Dic_File and Dic_FileInfo. Level-1 nodes are recorded as folders even when they have no
        // children, and nodes under level 4 are not read.
        WWW w = new WWW(url);
        Debuger.Log(url);
        yield return w;
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debuger.Log("error:" + w.error);
        }
        else
        {
            JsonData jd = JsonMapper.ToObject(w.text);
            Debuger.Log("success: \n" + w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                if (jd["detail"] != null)
                {
                    // Overwrites lessonID with the server's id; CreateFile and every save path use
                    // this value.
                    lessonID = jd["detail"]["part"]["id"].ToString();
                    lessonName = jd["detail"]["part"]["name"].ToString();
                    Dic_parentFile.Add(lessonID, lessonName);
                    if (jd["detail"]["nodes"].Count > 0)
                    {
                        //第一步获取一级目录 
                        for (int i = 0; i < jd["detail"]["nodes"].Count; i++)
                        {
                            string  son01FileId = jd["detail"]["nodes"][i]["part"]["id"].ToString();
                            string son01FileType = jd["detail"]["nodes"][i]["part"]["type"].ToString();
                            
                            // Dictionary.Add throws on a duplicate id, which ends the walk before
                            // any folder is created or download started.
                            Dic_son01File.Add(son01FileId, son01FileType);
                            // A level-1 node without children adds nothing beyond its
                            // Dic_son01File entry.
                            if (jd["detail"]["nodes"][i]["nodes"].Count>0)
                            {
                                //第二步骤获取二级目录 
                                for (int j = 0; j < jd["detail"]["nodes"][i]["nodes"].Count; j++)
                                {
                                    //如果二级目录下有三级目录
                                    if (jd["detail"]["nodes"][i]["nodes"][j]["nodes"].Count>0)
                                    {

                                        // A level-2 node with children is a folder; its parent_id
                                        // is the level-1 id, which CreateFile later matches.
                                        string son02FileParentId = jd["detail"]["nodes"][i]["nodes"][j]["part"]["parent_id"].ToString();
                                        string son02FileId = jd["detail"]["nodes"][i]["nodes"][j]["part"]["id"].ToString();
                                        string son02FileType = jd["detail"]["nodes"][i]["nodes"][j]["part"]["type"].ToString();
                                        Dic_son02File.Add(son02FileParentId+","+son02FileId, son02FileType);
                                        //第三步骤 获取三级目录的信息
                                        for (int n = 0; n < jd["detail"]["nodes"][i]["nodes"][j]["nodes"].Count; n++)
                                        {
                                            // A level-3 node with children becomes a folder, and
                                            // its children (level 4) are the files.
                                            if (jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"].Count > 0)
                                            {
                                                string son03FileParentId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["parent_id"].ToString();
                                                string son03FileId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["id"].ToString();
                                                string son03FileType = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["type"].ToString();
                                                Dic_son03File.Add(son03FileParentId + "," + son03FileId, son03FileType);
                                                for (int m = 0; m < jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"].Count; m++)
                                                {
                                                    string FileParentId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"][m]["part"]["parent_id"].ToString();
                                                    string FileId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"][m]["part"]["id"].ToString();
                                                    string FileName = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"][m]["part"]["type"].ToString();
                                                    Dic_File.Add(FileId, FileParentId);
                                                    string type = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["nodes"][m]["part"]["type"].ToString();
                                                    // The same id is added to both file maps; int.Parse
                                                    // throws on an id that is not a whole number.
                                                    Dic_FileInfo.Add(int.Parse(FileId), type);
                                                }
                                             

                                            }
                                            else
                                            {
                                                // A childless level-3 node is a file stored in its
                                                // level-2 folder.
                                                string FileParentId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["parent_id"].ToString();
                                                string FileId = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["id"].ToString();
                                                string FileName = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["name"].ToString();
                                                Dic_File.Add(FileId, FileParentId);
                                                string type = jd["detail"]["nodes"][i]["nodes"][j]["nodes"][n]["part"]["type"].ToString();
                                                Dic_FileInfo.Add(int.Parse(FileId), type);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A childless level-2 node is a file stored directly in
                                        // its level-1 folder.
                                        string FileParentId = jd["detail"]["nodes"][i]["nodes"][j]["part"]["parent_id"].ToString();
                                        string FileId = jd["detail"]["nodes"][i]["nodes"][j]["part"]["id"].ToString();
                                        string FileName = jd["detail"]["nodes"][i]["nodes"][j]["part"]["name"].ToString();
                                        Dic_File.Add(FileId, FileParentId); string type = jd["detail"]["nodes"][i]["nodes"][j]["part"]["type"].ToString();
                                        Dic_FileInfo.Add(int.Parse(FileId), type);
                                    }

                                }
                            }
                           
                        }
                        // Order matters: CreateFile must build the folders before GetResources
                        // writes into them, because FileStream does not create missing
                        // directories.
                        TextLook();
                        CreateFile();
                        StartCoroutine(GetResources());
                    }
                    else
                    {
                        Debuger.Log("课程栏目数据为空");
                        // An empty node list goes to the CourseItem's NoNodes path, and no folders
                        // or downloads are made.
                        transform.parent.GetComponent<CourseItem>().NoNodes();
                    }
                }
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }
        }
    }
    /// <summary>
    /// 获取下载地址 
    /// </summary>
    /// <returns></returns>
    IEnumerator GetResources()
    {
        // Runs one request at a time: each GetResourcesPath, including its downloads, finishes
        // before the next id starts, and yield return 0 then waits one frame.
        foreach (var item in Dic_FileInfo)
        {
            yield return StartCoroutine(GetResourcesPath(GameData.GetResources + "id=" + item.Key + "&type="+item.Value, item.Key,item.Value));
            yield return 0;
        }
    }
    /// <summary>
    ///  获取文件下载地址
    /// </summary>
    /// <param name="url"></param>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IEnumerator GetResourcesPath(string url,int id,string type)
    {
        // Asks the server for one leaf's resource details and downloads by type. Type "3" gets one
        // file from detail.path, and type "4" gets up to three (txt_a, txt_b, stave_path) into the
        // same folder. Type "5" and any other type download nothing and add nothing to
        // DownLoadNum.
        WWW w = new WWW(url);

        yield return w;
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error!=null)
        {
            Debuger.Log("Error:" + w.error);
        }
        else
        {
            Debuger.Log("server return success:" + w.text);

            JsonData jd =JsonMapper.ToObject(w.text);
            if (jd["code"].ToString().Equals("200"))
            {
                if (jd["detail"]!=null)
                {
                    switch (type)
                    {
                        case "3":
                            if (jd["detail"]["path"]!=null)
                            {
                                string path_video = jd["detail"]["path"].ToString();
                                // Builds a path relative to persistentDataPath, for example
                                // "<lessonID>/5,1/5,8,2" for a leaf whose parent is level-2 node
                                // 8. This matches a folder CreateFile built.
                                string path_save = lessonID+"/"+GetSavePath(id);
                                Debuger.Log(path_save);
                                
                                yield return StartCoroutine(DownLoadFile(path_video, path_save));
                               
                                yield return 0;

                            }
                            break;
                            case "4":
                            if (jd["detail"]["txt_a"] != null)
                            {
                                string path_txt01 = jd["detail"]["txt_a"].ToString();
                                string path_save = lessonID + "/" + GetSavePath(id);
                                // Each download is awaited before the next field is checked, so
                                // the files of one id are written one after another.
                                yield return StartCoroutine(DownLoadFile(path_txt01, path_save));
                                yield return 0;
                            }
                            if (jd["detail"]["txt_b"] != null)
                            {
                                string path_txt02 = jd["detail"]["txt_b"].ToString();
                                string path_save = lessonID + "/" + GetSavePath(id);
                                yield return StartCoroutine(DownLoadFile(path_txt02, path_save));
                                yield return 0;
                            } 
                            if (jd["detail"]["stave_path"] != null)
                            {
                                string path_png = jd["detail"]["stave_path"].ToString();
                                string path_save = lessonID + "/" + GetSavePath(id);
                                yield return StartCoroutine(DownLoadFile(path_png, path_save));
                                yield return 0;
                            }
                            break;
                            case "5":

                            break;

                    }
                }
                
            }
            else
            {
                Debuger.Log(jd["description"].ToString());
            }

        }
    }
    IEnumerator DownLoadFile(string url,string path_save)
    {
        // Prefixes GameData.InterVideoCourse to the path the server returned.
        WWW w = new WWW(GameData.InterVideoCourse + url);
        yield return w;
        if (w.isDone)
        {
            if (w.error!=null)
            {
                Debuger.Log("error:" + w.error);
            }
            else
            {
                byte[] myByte = w.bytes;
                // The file name is the text after the last '/' in url, so "a/b/c.mp4" is saved as
                // ".../<path_save>/c.mp4". With no '/', LastIndexOf gives -1 and the whole url is
                // used.
                string filePath = Application.persistentDataPath + "/" + path_save + "/" + url.Substring(url.LastIndexOf("/") + 1);
                // Rejects any target that resolves outside persistentDataPath, for example a name
                // containing "..". Such a file is neither written nor counted.
                if (!IsInsideDataPath(filePath))
                {
                    Debuger.Log("invalid path:" + filePath);
                    yield break;
                }
                // FileMode.Create overwrites an existing file of the same name. The constructor
                // throws if the folder does not exist.
                FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
                Debuger.Log("地址：" + Application.persistentDataPath + "/" + path_save + "/" + url.Substring(url.LastIndexOf("/") + 1));
                // The file is written in 40960-byte chunks. For 100000 bytes that gives totalNum 2
                // and lastNum 18080: chunks at offsets 0 and 40960, then 18080 bytes at 81920.
                int totalNum = myByte.Length / 40960;
                int lastNum = myByte.Length % 40960;
                int i;
                for (i = 1; i <= totalNum; i++)
                {
                    fs.Write(myByte, 40960 * i - 40960, 40960);
                }
                if (lastNum > 0)
                {
                    fs.Write(myByte, totalNum * 40960, myByte.Length - 40960 * totalNum);
                }
                fs.Flush();
                fs.Close();
                fs.Dispose();
                FileInfo fi = new FileInfo(Application.persistentDataPath + "/" + path_save + "/" + url.Substring(url.LastIndexOf("/") + 1));
                // A file counts only if it exists after closing; a type "4" id can add up to
                // three.
                if (fi.Exists)
                {
                    DownLoadNum++;
                }
                Tx_DownTips.text = "文件下载中：" + DownLoadNum.ToString() + " / " + FileCount.ToString();
                // Uses >=, so if FileCount is still 0 the first written file triggers
                // FinishedDownload. Every later file calls it again.
                if (DownLoadNum>=FileCount)
                {
                    FinishedDownload();
                }
            }
        }
    }
   /// <summary>
   /// 下载完成按钮  变化
   /// </summary>
    void FinishedDownload()
    {
        //当下载完成后修改课程ITEM的状态
        transform.parent.GetComponent<CourseItem>().ChangeToFinsh();
        // Completion is signalled only through the parent CourseItem and by hiding Tx_DownTips;
        // the dictionaries keep their contents until the next click.
        transform.parent.GetComponent<CourseItem>().ChangeToBtn_Del();
        transform.parent.GetComponent<CourseItem>().downloadState = DownloadState.FINISH;
        Tx_DownTips.gameObject.SetActive(false);
    }
    //创建课程本地文件
    void CreateFile()
    {
        // Builds the folders in order: the course folder, then each level-1 folder, each level-2
        // whose parent id is that level-1 id, and each level-3 whose parent id is that level-2's
        // id. With lessonID L, "5" to "1", "5,8" to "2" and "8,20" to "3", this gives
        // L/5,1/5,8,2/8,20,3. Directory.CreateDirectory leaves existing folders alone.
        path_00 = Application.persistentDataPath + "/"+lessonID;
        Debuger.Log("address:" + path_00);
        // An invalid course path stops the whole method; an invalid nested path below skips only
        // that branch.
        if (!IsInsideDataPath(path_00))
        {
            Debuger.Log("invalid path:" + path_00);
            return;
        }
        DirectoryInfo dirinfo0 = Directory.CreateDirectory(path_00);
        foreach (var item in Dic_son01File)
        {
            //查询一级目录然后创建文件
            path_01 = path_00 + "/" + item.Key + "," + item.Value;
            if (!IsInsideDataPath(path_01))
            {
                Debuger.Log("invalid path:" + path_01);
                continue;
            }
            DirectoryInfo dirinfo1 = Directory.CreateDirectory(path_01);
            //遍历二级目录 查找一级目录下的二级目录文件夹
            foreach (var item2 in Dic_son02File)
            {

                // The first part of the key is the node's parent id.
                string strId02 = item2.Key.Split(',')[0];
                if (strId02==item.Key)
                {
                     path_02 = path_01 + "/" + item2.Key + "," + item2.Value;
                    if (!IsInsideDataPath(path_02))
                    {
                        Debuger.Log("invalid path:" + path_02);
                        continue;
                    }
                    DirectoryInfo dirinfo2 = Directory.CreateDirectory(path_02);
                    //遍历三级目录
                    foreach (var item3 in Dic_son03File)
                    {
                        string strId03 = item3.Key.Split(',')[0];
                        // Compares with the level-2 node's own id, the second part of its key.
                        if (strId03 == item2.Key.Split(',')[1])
                        {
                            path_03 = path_02 + "/" + item3.Key + "," + item3.Value;
                            if (!IsInsideDataPath(path_03))
                            {
                                Debuger.Log("invalid path:" + path_03);
                                continue;
                            }
                            DirectoryInfo dirinfo3 = Directory.CreateDirectory(path_03);
                        }
                    }

                }
                
            }
        }

    }
    private static bool IsInsideDataPath(string path)
    {
        // Appending exactly one separator after trimming keeps a sibling such as ".../files2" from
        // matching the root ".../files".
        string root = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath applies ".." segments before the check. The comparison is ordinal, so case
        // differences count. The root itself, without a trailing separator, returns false.
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }
    /// <summary>
    /// 返回保存的本地地址
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private string GetSavePath(int id)
    {
        // Rebuilds a leaf's folder relative to the course folder, using the same "id,type" and
        // "parentId,id,type" names as CreateFile. The branch taken depends on whether any level-3
        // or level-2 folder exists anywhere in the course, not only above this leaf.
        string path = string.Empty;
        // The indexer throws KeyNotFoundException if id is not a known leaf.
        string strParId = Dic_File[id.ToString()];
        if (Dic_son03File.Count>0)
        {
            // Every level-3 entry is scanned, and entries that don't match also run the else
            // branch, so path ends as the last value assigned during the scan.
            foreach (var item in Dic_son03File)
            {
                string[] fcchor1 = item.Key.Split(',');
                string strFileF = fcchor1[0];
                string strFilel = fcchor1[1];
                if (strFilel==strParId)
                {
                    // Traces a leaf with parent 20: "8,20,3", then "5,8,2/8,20,3", then
                    // "5,1/5,8,2/8,20,3".
                    path = item.Key + "," + item.Value;
                    //遍历二级目录
                    foreach (var item0 in Dic_son02File)
                    {
                        string[] fcchor01 = item0.Key.Split(',');
                        string strFileF01 = fcchor01[0];
                        string strFilel01 = fcchor01[1];
                        if (strFilel01==strFileF)
                        {
                            path = item0.Key + "," + item0.Value + "/" + path;
                            foreach (var item00 in Dic_son01File)
                            {
                                if (item00.Key==strFileF01)
                                {
                                    path = item00.Key + "," + item00.Value + "/" + path; 
                                }
                            }
                        }
                    }
                }
                else
                {
                    //遍历二级目录
                    foreach (var item0 in Dic_son02File)
                    {
                        string[] fcchor01 = item0.Key.Split(',');
                        string strFileF01 = fcchor01[0];
                        string strFilel01 = fcchor01[1];
                        // This is a leaf whose parent is a level-2 folder; otherwise the level-1
                        // scan below looks for the parent among level-1 folders.
                        if (strFilel01 == strParId)
                        {
                            path = item0.Key + "," + item0.Value ;
                            foreach (var item00 in Dic_son01File)
                            {
                                if (item00.Key==strFileF01)
                                {
                                    path = item00.Key + "," + item00.Value + "/" + path; 
                                }
                            }
                        }
                        else
                        {
                            foreach (var item00 in Dic_son01File)
                            {
                                if (item00.Key==strParId)
                                {
                                    path = item00.Key + "," + item00.Value; 
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (Dic_son02File.Count>0)
        {
            //遍历二级目录
            foreach (var item0 in Dic_son02File)
            {
                string[] fcchor01 = item0.Key.Split(',');
                string strFileF01 = fcchor01[0];
                string strFilel01 = fcchor01[1];
                if (strFilel01==strParId)
                {
                    // path starts empty here, so the result ends in '/', for example "5,1/5,8,2/".
                    path = item0.Key + "," + item0.Value + "/" + path;
                    foreach (var item00 in Dic_son01File)
                    {
                        if (item00.Key==strFileF01)
                        {
                            path = item00.Key + "," + item00.Value + "/" + path; 
                        }
                    }
                }
                else
                {
                    foreach (var item00 in Dic_son01File)
                    {
                        if (item00.Key == strParId)
                        {
                            path = item00.Key + "," + item00.Value;
                        }
                    }
                }
            }
        }
        else if (Dic_son01File.Count>0)
        {
            foreach (var item00 in Dic_son01File)
            {
                if (item00.Key==strParId)
                {
                    path = item00.Key + "," + item00.Value;
                }
            }
        }
        else
        {
            // With no folders at all, the empty path saves the file directly in the course folder.
            return path;
        }
        return path;
    }
    /// <summary>
    /// 下载前的 文件数信息
    /// </summary>
    private void TextLook()
    {
        // Dumps every dictionary and the two file counts to the log before folders are created; it
        // changes no state.
        foreach (var item in Dic_parentFile)
        {
            Debuger.Log("Parent:" + item.Key + "         " + item.Value);
        } 
        foreach (var item in Dic_son01File)
        {
            Debuger.Log("Dic_son01File:" + item.Key + "         " + item.Value);
        }
        foreach (var item in Dic_son02File)
        {
            Debuger.Log("Dic_son02File:" + item.Key + "         " + item.Value);
        }
        foreach (var item in Dic_son03File)
        {
            Debuger.Log("Dic_son03File:" + item.Key + "         " + item.Value);
        }
        foreach (var item in Dic_File)
        {
            Debuger.Log("Dic_File:" + item.Key + "         " + item.Value);
        }
        foreach (var item in Dic_FileInfo)
        {
            Debuger.Log("Dic_FileInfo:" + item.Key + "         " + item.Value);
        }
        Debuger.Log("Dic_FileInfo Count:" + Dic_FileInfo.Count);
        Debuger.Log("Dic_File Count:" + Dic_File.Count);
    }

}
