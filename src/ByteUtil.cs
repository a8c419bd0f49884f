/*
 * Converts integers to and from four big-endian bytes, and text to and from UTF-8. Each conversion
 * works on whole byte arrays at a given offset.
 */
using System.Text;

/// <summary>
/// 与教师端 TCP 帧互转：整数为 4 字节大端，文本为 UTF-8。
/// </summary>
public class ByteUtil
{
    public static byte[] int2ByteArray(int i)
    {
        // Example: 258 gives 0, 0, 1, 2, because each cast keeps only the low eight bits of its
        // shift.
        return new byte[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i };
    }

    public static int byteArray2Int(byte[] b, int offset)
    {
        return b[offset] << 24 | b[offset + 1] << 16 | b[offset + 2] << 8 | b[offset + 3];
    }

    public static byte[] string2ByteArray(string s)
    {
        return Encoding.UTF8.GetBytes(s);
    }

    public static string byte2StringArray(byte[] b, int offset)
    {
        return Encoding.UTF8.GetString(b, offset, b.Length - offset);
    }
}
