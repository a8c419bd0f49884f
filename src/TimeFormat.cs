/// <summary>
/// 秒数转为 时:分:秒
/// </summary>
public class TimeFormat
{
    public static string HMS(int seconds)
    {
        // Example: 3725 seconds gives 01:02:05; the hours do not wrap at 24.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
