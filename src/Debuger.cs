/*
 * Wraps Unity's log calls behind one static switch; while EnableLog is false, both Log and
 * LogError drop their message.
 */
using UnityEngine;

/// <summary>
/// 项目的日志：EnableLog 为 false 时不输出（Manager.Awake 关闭）。
/// </summary>
public class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(object message)
    {
        if (EnableLog)
        {
            Debug.LogError(message);
        }
    }
}
