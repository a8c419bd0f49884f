/*
 * Finds a server on the local subnet by trying a TCP connection to each host address on port 1110,
 * or uses a configured address instead. It then keeps one socket open to that server with a
 * receive thread and a heartbeat thread. Scan threads, the heartbeat and Unity's Update share
 * static state: over, isLink, TeacherIP and keepTime. Update acts on over by connecting, and it
 * advances the per-attempt timers. Each frame is a length prefix, then a type, then the text
 * bytes. Received messages whose type is neither -1 nor 0 are queued in active under activeLock.
 */
using System;
using LitJson;
using System.Net.Sockets;
using UnityEngine;  //调用了Unity的API
using System.Threading;
using System.Net;
using System.Collections.Generic;


public class Link : MonoBehaviour 
{
	private static Thread findThread;
	private static int ThreadNumber = 1;
	private static string MyIP;
	private static int serverPort = 1110;
	public static List<string> TeacherIP = new List<string>();
	public static Linking read;
	public static Thread readIP;
	private static bool isLink = false;
	private static float EndTime = 0.2f;
	/// <summary>
	/// Per-scan timers, indexed by FindServerIP.i. Update adds frame time to them, and a scan
	/// thread gives up on an address once its timer reaches EndTime.
	/// </summary>
	public static float[] keepTime;
	public static Socket socket;
	public static Thread myThread;
	public static Thread receiveThread;
	public float timete;
    public static float schedule = 0f;

    //是否重新链接
    public static bool over = false;

    //是否掉线
    public static bool cut = true;
    /// <summary>
    /// Each entry has the form "type#text". Readers must lock activeLock because getMSG adds to the
    /// list from its own thread.
    /// </summary>
    public static List<string> active = new List<string>();
	public static object activeLock = new object();

    public class MyThread
    {
        public void run()
        {
            FindServerIP threadRun = new FindServerIP(0);
            threadRun.startFindIpNumber = 1;
            threadRun.endFindIpNumber = 254;
            threadRun.indexServerIP(threadRun.startFindIpNumber, threadRun.endFindIpNumber);

        }
    }

    /// <summary>
    /// Start must have run first: it sizes keepTime from ThreadNumber and sets MyIP, and the scan
    /// uses both.
    /// </summary>
    public static void StartFindAndLink(int threadNumber, float endTime)
    {
        ThreadNumber = threadNumber;
        EndTime = endTime;
        MyThread mt = new MyThread();
        findThread = new Thread(mt.run);
        Debuger.Log("Thread is Running");
        findThread.Start();
    }
        
    public class FindServerIP
    {

		private string serverIP = string.Empty;
		public int startFindIpNumber = 1;
		public int endFindIpNumber = 1;
		public int i = 1;
		public FindServerIP(int i) 
		{
			this.i = i;
		}
		private static int RunNumber = 0;

		public void indexServerIP(int firstIp, int lastIp)
		{
			// The bound is lastIp + 1 so the loop reaches 255, sets over and returns. Update then
			// starts a new scan if TeacherIP is still empty.
			for(; firstIp <= lastIp + 1; firstIp++)
			{

				if (firstIp > 254)
				{
					over = true;
					return;
				}
				serverIP = MyIP.Substring(0, MyIP.LastIndexOf(".") + 1) + firstIp;
				read = new Linking();
				read.IP = serverIP;
				readIP = new Thread(read.run);
				readIP.Start();
				// This polls every 20 ms. It stops on success, or when about EndTime seconds of
				// Update frame time have passed. With the default 0.2 each address gets roughly
				// 0.2 s.
				while(true)
				{
					if (isLink)
					{
						keepTime[i] = 0;
						read.clientSocket.Close();
						readIP.Abort();
						isLink = false;
						// The found address is already in TeacherIP. Setting over makes the next
						// Update open the main connection to it.
						Thread.Sleep(1000);//让计算机连接一会儿。
						RunNumber = 0;
						over = true;
						return;
					}
                    Thread.Sleep(20);
					if (keepTime[i] >= EndTime)
					{
						keepTime[i] = 0;
						read.clientSocket.Close();
						readIP.Abort();
						break;
					}
				}
			}
		}

	}

	public class Linking
	{
		public string IP ; 
		public  Socket clientSocket;


		public  Linking()
		{
		}

		public void run()
		{
			SocketConnect(IP);
		}

		/// <summary>
		/// Any earlier socket is closed before SocketConnect replaces it.
		/// </summary>
		public  void destroySocket()
		{
			//如果clientSocket不为空且已连接，则断开连接并清空
			if (clientSocket != null && clientSocket.Connected)
			{
				clientSocket.Close();
			}
			clientSocket = null;
		}


		public  void SocketConnect(string TestserverIP)
		{
			// The probe connection is closed right after it succeeds. It only proves that
			// something is listening on serverPort at that address.
			destroySocket();
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			IPEndPoint server = new IPEndPoint(IPAddress.Parse(TestserverIP), serverPort);
			try
			{
				
				Debuger.Log("Try To Link：" + TestserverIP);
				clientSocket.Connect(server);
				// The address is added before isLink is set, so the scan loop sees TeacherIP filled
				// once it notices isLink.
				TeacherIP.Add(IP);
				Debuger.Log("添加成功+++++++++++++++++++++++++++" + IP);
				clientSocket.Close();
				isLink = true;

			}
			catch (Exception)
			{
			}

		}
	}

    void Start () 
	{
		keepTime = new float[ThreadNumber];
		string MyName = Dns.GetHostName();
		// The first resolved address is taken as the local one. The scan covers only that
		// address's subnet.
		IPHostEntry myEntry = Dns.GetHostByName(MyName);
		MyIP = myEntry.AddressList[0].ToString();
    }

	public static void  LinkToTeacher()
	{
		if (GameData.isPing)
		{
			StartFindAndLink(1, 0.2f);
		}
		else
		{
			// With pinging off there is no scan. The configured address is used directly and the
			// next Update connects to it.
			TeacherIP.Clear();
			TeacherIP.Add(GameData.teacherIP);
			over = true;
		}
	}
	int text_id = 0;
	void Update()
	{
		if (over)
		{
			// Timers are reset so that leftover time does not end the next scan's first attempt at
			// once.
			for (int i = 0; i < ThreadNumber; i++)
			{
				keepTime[i] = 0;
			}
			if (TeacherIP.Count > 0)
			{
				socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				IPEndPoint server = new IPEndPoint(IPAddress.Parse(TeacherIP[0]), serverPort);
				// This runs on the main thread and blocks until the connect finishes or throws.
				socket.Connect(server);
				myThread = new Thread(getMSG);
				myThread.Start();
				receiveThread = new Thread(heartBeat);
				receiveThread.Start();
				System.Random num = new System.Random();
				// Message type 0 carries a random id in 1..99998. It is sent before the phone
				// number, which goes out as type 1 once isLinkOK is seen.
				text_id = num.Next(1, 99999);
				sendMSG(0, text_id.ToString());
				GameData.isLinkOK = true;
			}
			else
			{
				StartFindAndLink(1, 0.2f);
			}
			// TeacherIP is cleared after use, so the next reconnect scans again or adds teacherIP
			// again.
			over = false;
			TeacherIP.Clear();
		}
		//链接钢琴成功
		if (GameData.isLinkOK)
		{
			Debuger.Log("链接成功");
			sendMSG(1, GameData.StudentMessage.Phone);
			GameData.isLinkOK = false;
		}

		// Frame time drives the scan timeout. A slow frame rate therefore gives each address
		// longer in real time.
		for (int i = 0; i < ThreadNumber; i++)
		{
			keepTime[i] += Time.deltaTime;
		}
	}

	#region  网络   
	public void heartBeat()
	{
		while (true)
		{
            Thread.Sleep(1000);
            try
            {
                    // Type -1 marks a heartbeat. splitBytes drops it on receipt. A failed send
                    // every 1 s is how a lost connection is detected.
                    byte[] typeBytes = ByteUtil.int2ByteArray(-1);
                    byte[] textBytes = ByteUtil.string2ByteArray("1");
                    int length = typeBytes.Length + textBytes.Length;
                    byte[] lengthBytes = ByteUtil.int2ByteArray(length);
                    byte[] frame = MergerArray(lengthBytes, MergerArray(typeBytes, textBytes));
					socket.Send(frame, 0);
					cut = false; 
            }
            catch (Exception e)
            {
                cut = true;
				socket.Close();
				// The reader thread is stopped before reconnecting. Setting over, or the scan
				// finding an address, makes Update build a new socket and new threads.
				myThread.Abort();
                if (GameData.isPing)
                {
                    StartFindAndLink(1, 0.2f);
                }
                else
                {
                    TeacherIP.Clear();
                    TeacherIP.Add(GameData.teacherIP);
                    over = true;
                }
                Debuger.Log(e.ToString());
                break;
            }

        }
    }

	void getMSG()
	{
		while (true)
		{
			try
			{
				// Each frame is a 4-byte length, then that many bytes. The length counts the type
				// and text, not the prefix itself.
				int length = ReadInt();
				byte[] data = ReadPacket(length);
				splitBytes(data);
			}
			catch (Exception e)
			{
				Debuger.Log(e.ToString());
				break;
			}
		}
	}

	int ReadInt()
	{
		byte[] buffer = ReadPacket(4);
		return ByteUtil.byteArray2Int(buffer, 0);
	}

	byte[] ReadPacket(int len)
	{
		if (len < 0)
		{
			throw new SocketException((int)SocketError.InvalidArgument);
		}
		//缓冲区随实际收到的数据增长
		byte[] buffer = new byte[Math.Min(len, 8192)];
		int rec = 0;
		while (rec < len)
		{
			if (rec == buffer.Length)
			{
				byte[] larger = new byte[(int)Math.Min((long)len, (long)buffer.Length * 2)];
				Buffer.BlockCopy(buffer, 0, larger, 0, rec);
				buffer = larger;
			}
			int received = socket.Receive(buffer, rec, buffer.Length - rec, SocketFlags.None);
			// Zero bytes means the peer closed the connection. Throwing ends the getMSG loop.
			if (received <= 0)
			{
				throw new SocketException((int)SocketError.ConnectionReset);
			}
			rec = rec + received;
		}
		return buffer;
	}

	//发送消息
	public static void sendMSG(int i, string meg)
	{
		try
		{
			byte[] typeBytes = ByteUtil.int2ByteArray(i);
			byte[] textBytes = ByteUtil.string2ByteArray(meg);
			int length = typeBytes.Length + textBytes.Length;
			byte[] lengthBytes = ByteUtil.int2ByteArray(length);
			byte[] frame = MergerArray(lengthBytes, MergerArray(typeBytes, textBytes));
			socket.Send(frame, 0);
		}
		catch (Exception e)
		{
			Debuger.Log(e.ToString());
		}
	}
 
	//链接字
	public  static byte[] MergerArray(byte[] First, byte[] Second)
	{
		byte[] ReturnArray = new byte[First.Length + Second.Length];
		First.CopyTo(ReturnArray, 0);
		Second.CopyTo(ReturnArray, First.Length);
		return ReturnArray;
	}

	//拆分传过来的消息
	void splitBytes(byte[] bytes)
	{
		// At least 4 bytes are needed for the type field. Shorter payloads are dropped.
		if (bytes == null || bytes.Length < 4)
		{
			return;
		}
		int type = ByteUtil.byteArray2Int(bytes, 0);
		if (type == -1)
		{
			return;
		}
		// The type field takes the first 4 bytes and the rest is text. For example, 10 bytes leave
		// 6 bytes of text.
		byte[] btMessage = new byte[bytes.Length - 4];
		for (int i = 0; i < btMessage.Length; i++)
		{
			btMessage[i] = bytes[i + 4];
		}
		string strMessage = ByteUtil.byte2StringArray(btMessage, 0);
		switch (type)
		{
			default:
				lock (activeLock)
				{
					active.Add(type + "#" + strMessage);
				}
				break;
			// Type 0 is only logged and never queued.
			case 0:
				Debuger.Log(type + "    " + strMessage);
				break;
		}
	}

	#endregion


	
	/// <summary>
	/// Every thread and socket is null-checked, because any of them may never have been started.
	/// </summary>
	public static void OnApplicationQuit()
	{
		if (myThread!=null)
        {
			myThread.Abort();
        }
		if (receiveThread != null)
		{
			receiveThread.Abort();
		}
		if (socket!=null)
        {
			socket.Close();
        }
		if (read != null && read.clientSocket!=null)
        {
			read.clientSocket.Close();
        }
		if (readIP!=null)
        {
			readIP.Abort();
        }
		if (findThread!=null)
        {
			findThread.Abort();
        }
    }
	
}
