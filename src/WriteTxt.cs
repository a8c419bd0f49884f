/*
 * Small text-file helpers on a static instance set in Start. fnCreatFile appends one line to
 * sPath//sName.txt and creates the file if needed, fnLoadFile returns the file's whole contents,
 * and fnDeleteFile removes a file.
 */
using System.IO;
using UnityEngine;

public class WriteTxt : MonoBehaviour
{
    public static WriteTxt instance;
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    //--拼接文件路径---文件名--写入的内容    
    public void fnCreatFile(string sPath, string sName, string keyShot)
    {
        StreamWriter sw;
        // ".txt" is appended here and in fnLoadFile, but not in fnDeleteFile.
        FileInfo fi = new FileInfo(sPath + "//" + sName+".txt");
        if (!fi.Exists)
        {
            sw = fi.CreateText();
        }
        else
        {
            sw = fi.AppendText();
        }
        // WriteLine adds a line break, so each call adds exactly one line.
        sw.WriteLine(keyShot);    //写入的位置  
        sw.Close();
        sw.Dispose();
    }
    //--读取文件----文件目录----文件名  
    public string fnLoadFile(string sPath, string sName)
    {
        //将文件地址加载到StreamReader对象中  
        StreamReader sr = new StreamReader(sPath + "//" + sName + ".txt");
        string str = sr.ReadToEnd();        //读取  
        sr.Close();                //关闭  
        return str;                //返回字符串  
    }
    //--删除----文件目录  
    public void fnDeleteFile(string sPath, string sName)
    {
        // No ".txt" is added here, so sName must already include the extension.
        File.Delete(sPath + "//" + sName);    //删除文件  
    }
}
