using UnityEngine;



/// <summary>
/// 题目列表用的
/// Id & 类型
/// </summary>
public class QuestionItem
{
    //数据格式，id  type
    public int id;
    /// <summary>
    /// Held as text, matching the type string stored beside each id.
    /// </summary>
    public string type;

}
