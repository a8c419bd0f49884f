/*
 * Sends command byte arrays to the piano by calling setData on the current Android activity, and
 * registers which Unity methods receive its key and status messages. The key methods add 21 to the
 * index, the inverse of Manager's parse, so index 39 goes out as 60. lightColor holds the color
 * chosen by SetLightColor: SetLightBright sends it, and SetLightOut sends outBlue when it is Blue
 * and outRed otherwise.
 */
using UnityEngine;

public class USBData : MonoBehaviour
{

	/// <summary>
	/// Both objects are created in the static initializer, on first use of any USBData member.
	/// </summary>
	static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	static AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

	public static byte Red = 0x01;//红色
	public static byte Blue = 0x11;//蓝色

	static byte outRed = 0x00;//红色
	static byte outBlue = 0x10;//蓝色

	static byte lightColor = USBData.Red;
	// Use this for initialization
	void Start()
	{
	}
	public static void SetLightColor(int index)
	{
		switch (index)
		{
			case 0:
				lightColor = USBData.Red;
				break;
			case 1:
				lightColor = USBData.Blue;
				break;
			default:
				// Any other index stores 0, which matches neither color, so SetLightOut then falls
				// back to outRed.
				lightColor = 0;
				break;
		}
	}
	//设置当前颜色灯光
	public static void SetLightBright(int index)
	{
		byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 69, (byte)(index + 21), 6, USBData.lightColor, 0, 247 };
		jo.Call("setData", new object[] { data });
	}
	public static void SetLightOut(int index)
	{
		if (USBData.lightColor == USBData.Blue)
		{
			//设置颜色
			byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 69, (byte)(index + 21), 6, USBData.outBlue, 0, 247 };
			jo.Call("setData", new object[] { data });
		}
		else
		{
			//设置颜色
			byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 69, (byte)(index + 21), 6, USBData.outRed, 0, 247 };
			jo.Call("setData", new object[] { data });
		}
	}
	//设置全部静音
	public static void AllMute()
	{
		byte[] data = new byte[] { 27, 191, 7, 0 };
		jo.Call("setData", new object[] { data });
	}
	//灭音  没得音值 0才全灭
	public static void KeyMute(int index)
	{
		byte[] data = new byte[] { 25, 143, (byte)(index + 21), 0 };
		jo.Call("setData", new object[] { data });
	}
	//发声 音值应该是力度fe
	public static void KeyVoice(int index)
	{
		byte[] data = new byte[] { 25, 159, (byte)(index + 21), 127 };
		jo.Call("setData", new object[] { data });
	}

	//设置音色
	public static void MusicType(int index)
	{
		byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 70, (byte)index, 6, 1, 0, 247 };
		jo.Call("setData", new object[] { data });
	}

	//获取按键index
	public static void getKeyIndex()
	{
		// Both registrations also set the receiving object's name; the address strings have to
		// match Manager's GetKeyIndex and GetState method names.
		jo.Call("setCameraName", new object[] { "Main Camera" });
		jo.Call("setSendDataAddress", new object[] { "GetKeyIndex" });
	}

	//获取钢琴状态
	public static void getState()
	{
		jo.Call("setCameraName", new object[] { "Main Camera" });
		jo.Call("setSendStatusAddress", new object[] { "GetState" });
	}

	// Update is called once per frame
	void Update()
	{

	}

	//打击乐开
	public static void PercussionON()
	{
		byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 83, 1, 6, 0, 0, 247 };
		jo.Call("setData", new object[] { data });
		// Also records the percussion flag in GameData, which PercussionOFF clears.
		GameData.isPercussion = true;
		Debuger.Log("打击乐开");
	}
	//打击乐关
	public static void PercussionOFF()
	{
		byte[] data = new byte[] { 4, 240, 77, 76, 4, 76, 83, 0, 6, 0, 0, 247 };
		jo.Call("setData", new object[] { data });
		GameData.isPercussion = false;
		Debuger.Log("打击乐关");
	}
}
