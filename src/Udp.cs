/*
 * Finds the piano's address over UDP and sends it text commands. init binds a client to localPort
 * and calls getIP, which starts a send thread that repeats the reqIP request while isReceive is
 * true, plus a background thread that reads replies on the same client. The first reply containing
 * getip= has its second comma field split on '=', and that value becomes PianoWifiLink.serverIP;
 * isReceive then turns false, ending both loops, and isConnect turns true. Both loops quit when
 * PianoWifiLink.instance is null. The link overloads send command strings on new background
 * threads, so init has to run first.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class Udp
{


	public static int localPort = 2387;
	public static int udpPort = 8001;
	public static string udpIP = "255.255.255.255";
	public static string Show_str;
	static UdpClient sendUdpClient;
	static IPEndPoint sendIPEndPoint;
	static IPEndPoint remoteIPEndPoint;


	static string reqIP = "xcmd_req:8:cmd=getip," ;

	static bool isReceive = true;
	static int count;

	public static bool isConnect = false;

	public static bool isAlive;
	public static void init()
	{

		sendUdpClient = new UdpClient(localPort);
		remoteIPEndPoint = new IPEndPoint(IPAddress.Broadcast, 0);
		sendIPEndPoint = new IPEndPoint(IPAddress.Parse(udpIP), udpPort);
		getIP();
	}
	static void getIP()
	{
		//发送数据线程启动
		Debuger.Log( "发送线程启动");
		SendMessagesThread sendMessagesThread = new SendMessagesThread();
		Thread sendThread = new Thread(sendMessagesThread.run);
		sendThread.Start();
		Debuger.Log("-----发送数据---");

		Debuger.Log("-----接受数据---");
		//接收数据线程启动
		Thread receiveThread = new Thread(ReceiveMessages);
		receiveThread.IsBackground = true;
		receiveThread.Start();
		Debuger.Log("接受线程启动");
	}
	public static void link(string account, string pwd)
	{
		// Fields are comma-terminated and the line ends in CR LF.
		string Send_str = "xcmd_req:10:cmd=setelianreconnect,ssid=" + account + ",pwd=" + pwd + "," + "\r\n";
		Debuger.Log("请求外网--cmd=setelianreconnect,ssid=" + account);
		Thread sendThread = new Thread(SendMessages);
		sendThread.IsBackground = true;
		sendThread.Start(Send_str);
	}

	public static void link(string Info)
	{
		Debuger.Log("请求外网--cmd=" + Info);
		Thread sendThread = new Thread(SendMessages);
		sendThread.IsBackground = true;
		sendThread.Start(Info);
		Debuger.Log("发送线程启动");
	}
	/// <summary>
	/// 发送数据
	/// </summary>
	/// <param name="obj"> 数据</param>
	public static void SendMessages(object obj)
	{
		string strData = (string)obj;
		byte[] sendBuf = Encoding.Default.GetBytes(strData);
		sendUdpClient.Send(sendBuf, sendBuf.Length, sendIPEndPoint);
	}

	/// <summary>
	/// 接收数据
	/// </summary>
	private static void ReceiveMessages()
	{
		while (isReceive)
		{
			if(PianoWifiLink.instance == null)
            {
				return;
			}
	
			// Receive blocks until a datagram arrives, so a null PianoWifiLink.instance is only
			// noticed after the next packet.
			byte[] bytRecv = sendUdpClient.Receive(ref remoteIPEndPoint);
			string message = Encoding.ASCII.GetString(bytRecv);
			if (message.Contains("getip="))
			{
				string[] result = message.Split(',');
				
				// Example: the reply a,b=c,d gives result[1] as b=c and serverIP as c.
				string[] ip = result[1].Split('=');
				PianoWifiLink.serverIP = ip[1];
				isReceive = false;
				isConnect = true;
			}
		}

	}
	/// <summary>
	/// 判断是否能Ping通
	/// </summary>
	/// <param name="strIP"></param>
	/// <returns></returns>
	public static bool IsPingIP(string strIP)
	{
		try
		{
			//ping命令
			Ping myPing = new Ping();
			//超时时间
			int timeout = 1000;
			//检验IP可用性
			PingReply replyResult = myPing.Send(strIP, timeout);
			// The timeout is 1000 ms, and any exception thrown by Ping counts as unreachable.
			return replyResult.Status == IPStatus.Success;
		}
		catch
		{
			return false;
		}
	}
	bool GetHostIPAddress()
	{
		IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
		foreach (IPAddress ip in host.AddressList)
		{
			// Only the first IPv4 address is compared with serverIP; later addresses are never
			// checked.
			if (ip.AddressFamily == AddressFamily.InterNetwork)
			{
				Debuger.Log(ip.ToString()+"----------444-----------------------"+ PianoWifiLink.serverIP);
				return PianoWifiLink.serverIP.Equals(ip.ToString());
			}
		}
		return false;
	}

	private class SendMessagesThread{

		public void run()
		{
			while (isReceive)
            {
				if (PianoWifiLink.instance == null)
                {
					sendUdpClient.Close();
					return;
				}
				// Busy loop with no sleep: the request goes out on iterations 0, 400000, 800000
				// and so on.
				if (count % 400000 == 0)
                {
					if (PianoWifiLink.instance == null)
                    {
						sendUdpClient.Close();
						return;
					}
					SendMessages(reqIP);
				}
				count++;
			}
		}
	}
	}
