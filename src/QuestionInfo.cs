using System.Collections.Generic;


/// <summary>
/// 每一道题目的基本信息
/// </summary>
public class QuestionInfo
{
    /// <summary>
    /// 没有用到
    /// </summary>
    public int questionID;
    /// <summary>
    /// Path of the recording for the question.
    /// </summary>
    public string ogg_path;//录音


    public int index; //题目的次序

    public string content;//题目内容
    
    public string answer;
    /// <summary>
    /// Says which kind of answer the answer field holds.
    /// </summary>
    public string answer_Type; //标准答案类型



    //选择答案分类
    public string answer_A;
    public string answer_B;
    public string answer_C;
    public string answer_D;
    public string answer_Ex;
    public List<string> List_answer = new List<string>();//试听音没有用到
}
