/*
 * Connects to a piano over TCP on background threads, turns its incoming bytes into per-key state,
 * and sends LED control messages back. Awake stores the instance and starts a thread that runs
 * SocketConnect. On success, the two-argument overload starts a second thread that keeps calling
 * read while isRead is set. The read thread queues raw bytes, parses press and release messages,
 * and only appends key indices to ResetKeyDown and ResetKeyUp under lock. Update drains those
 * lists on the main thread into keys, keysDown and keysUp, while keys[0] doubles as the connection
 * flag and str holds a status text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;
using LitJson;
using System.Net;
using System.Net.Sockets;

public class PianoWifiLink : MonoBehaviour
{
    #region 钢琴按键的状态
    /// <summary>
    /// Indexed by key number; index 0 is not a key but is set true on connect and false whenever a
    /// disconnect is detected.
    /// </summary>
    static public bool[] keys = new bool[89];
    /// <summary>
    /// True only for about one frame after a press is applied; ReSetDownKey clears it on the next
    /// frame, and keysUp follows the same pattern through ReSetUpKey.
    /// </summary>
    static public bool[] keysDown = new bool[89];
    static public bool[] keysUp = new bool[89];

    #endregion

    public static int LED_LIGHT = 2;
    public static int LED_DROWN = 1;
    public static int LED_ALL_DROWN = 0;
    public static int LED_VELOCITY = 3;

    public static PianoWifiLink instance;

    public static string serverIP = "10.10.10.254";
    public static int serverPort = 8000;

    public static Socket clientSocket;

    /// <summary>
    /// Shared receive buffer; read also reuses its first two slots for message payload bytes, since
    /// every received byte has already been copied into queueBuffer by then.
    /// </summary>
    public static byte[] data = new byte[1024];

    /// <summary>
    /// Keeps received bytes across read calls, so a message split between two Receive calls is
    /// parsed once all of it has arrived.
    /// </summary>
    public static Queue queueBuffer = new Queue();

    public static string str = "未连接";

    public static bool isLink = false;

    static private ArrayList ResetKeyDown = new ArrayList();
    static private ArrayList ResetKeyUp = new ArrayList();

    /// <summary>
    /// Loop condition of ReadThread; set only by the two-argument SocketConnect and cleared by read
    /// when the socket is missing or no longer connected.
    /// </summary>
    static private bool isRead = false;

    void Update()
    {
        // The receive thread only appends to these lists (under the same locks); Update applies
        // them on the main thread so coroutines can be started here.
        lock (ResetKeyDown)
        {
            if (ResetKeyDown.Count > 0)
            {
                for (int i = 0; i < ResetKeyDown.Count; i++){
                    if((int)ResetKeyDown[i] >= keysDown.Length){
                        continue;
                    }
                    // keys stays true until a release is applied, while the coroutine clears
                    // keysDown one frame later, giving callers a single-frame press edge.
                    StartCoroutine(ReSetDownKey((int)ResetKeyDown[i]));
                    keysDown[((int)ResetKeyDown[i])] = true;
                    keys[((int)ResetKeyDown[i])] = true;
                }
                ResetKeyDown.Clear();
            }
        }

        lock (ResetKeyUp)
        {
            // The down list is applied before this one, so a key pressed and released within the
            // same frame ends up with keys false.
            if (ResetKeyUp.Count > 0)
            {
                for (int i = 0; i < ResetKeyUp.Count; i++){
                    if((int)ResetKeyUp[i] >= keysUp.Length){
                        continue;
                    }
                    keysUp[((int)ResetKeyUp[i])] = true;
                    StartCoroutine(ReSetUpKey((int)ResetKeyUp[i]));
                    keys[((int)ResetKeyUp[i])] = false;
                }
                ResetKeyUp.Clear();
            }
        }
    }


    void Awake()
    {
        instance = this;
        str = "连接中....";
        LinkStart();

    }

    static private string str1;


    /// <summary>
    /// Socket.Connect blocks, so running it on its own thread keeps Awake from stalling the main
    /// thread until the piano answers or the attempt fails.
    /// </summary>
    void LinkStart()
    {
        MyThread mt = new MyThread();
        Thread t = new Thread(mt.run);
        t.Start();

    }

    private bool isReceive = true;


    public class MyThread
    {
        public MyThread()
        {
        }

        public void run()
        {
            SocketConnect(serverIP, serverPort);
        }
    }

    public class ReadThread
    {
        public ReadThread()
        {
        }

        public void run()
        {
            // Each pass blocks inside Receive; the loop ends once isRead is cleared by read or
            // instance becomes null.
            while (isRead)
            {
                if (PianoWifiLink.instance == null)
                {
                    return;
                }
                read();
            }
        }
    }

    static public void UpdateKeys()
    {
        ReadThread mt = new ReadThread();
        Thread t = new Thread(mt.run);
        t.Start();
    }


    static public void StartLink()
    {
        MyThread mt = new MyThread();
        Thread t = new Thread(mt.run);
        t.Start();
    }

    public static void destroySocket()
    {
        // A socket that exists but is not connected is not closed here; only the reference is
        // dropped.
        if (clientSocket != null && clientSocket.Connected)
        {
            clientSocket.Close();
        }
        clientSocket = null;
    }

    static public void SocketConnect(string serverIP, int serverPort)
    {
        destroySocket();
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //端口号
        IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(serverIP), serverPort);

        //开始连接
        try
        {

            Debuger.Log("请求连接" + serverIP + "服务器...");
            clientSocket.Connect(ipEndPoint);
            str = "连接成功IP:" + serverIP;
            // Set before UpdateKeys so the new read thread's loop does not exit at once.
            isRead = true;

            keys[0] = true;
            isLink = true;
            FindAndLink_UIController.LinkSuccess();
            Debuger.Log(" 连接成功IP: " + serverIP + " 端口 : " + serverPort);


            UpdateKeys();

        }
        catch (System.Exception e)
        {
            str = "连接失败";
            Debuger.Log(e.ToString());
        }
    }


    /// <summary>
    /// Same connect steps as the overload above, but it uses the static address and sets neither
    /// isRead nor a read thread, so no key input arrives through this path alone.
    /// </summary>
    static public void SocketConnect()
    {
        destroySocket();
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //端口号
        IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(serverIP), serverPort);

        //开始连接
        try
        {

            Debuger.Log("请求连接" + serverIP + "服务器...");
            clientSocket.Connect(ipEndPoint);
            str = "连接成功IP:" + serverIP;

            keys[0] = true;
            isLink = true;
            FindAndLink_UIController.LinkSuccess();
            Debuger.Log(" 连接成功IP: " + serverIP + " 端口 : " + serverPort);



        }
        catch (System.Exception e)
        {
            str = "连接失败";
            Debuger.Log(e.ToString());
        }
    }

    /// <summary>
    /// 设置亮度
    /// </summary>
    /// <param name="ledID">Led I.</param>
    /// <param name="vice_id">Vice_id.</param>
    /// <param name="luminance">Luminance.</param>
    static public void setLuminance(int ledID, int vice_id, int luminance)
    {
        // Splits the value into two base-128 parts and sends the low part first; for example 300
        // gives 300/128 = 2 and 300%128 = 44, so the bytes are 44 then 2.
        byte luminance1 = (byte)(luminance / 128);
        byte luminance2 = (byte)(luminance % 128);
        byte[] bytes = { 0xf0, 0x3a, 0x3a, (byte)ledID, (byte)vice_id, luminance2, luminance1, 0xf7 };
        Send(bytes);

    }

    /// <summary>
    /// 打开灯
    /// </summary>
    static public void setLight(int ledID)
    {
        // 20 is added to the caller's number, the same offset read subtracts from incoming key
        // bytes.
        ledID = 20 + ledID;
        byte[] bytes = { 0xf0, 0x3d, 0x3d, (byte)ledID, 0x2, 0xf7 };
        Send(bytes);

    }


    static public void setDownTime(int ledID, int time)
    {
        byte[] bytes = null;
        string str = string.Empty;
        // Unlike setLight and setExtinguish, ledID is used without adding 20; any value below 21
        // selects the message that carries no LED id.
        if (ledID < 21)
        {
            str = "所有指定时间-->";
            byte time1 = (byte)(time / 128);
            byte time2 = (byte)(time % 128);
            bytes = new byte[] { 0xf0, 0x3c, 0x3c, (byte)time2, (byte)time1, 0xf7 };
        }
        else
        {
            if (time < 0)
            {
                str = "某个默认时间-->";
                // Same bytes setLight sends for this ledID.
                bytes = new byte[] { 0xf0, 0x3d, 0x3d, (byte)ledID, 0x2, 0xf7 };
            }
            else
            {
                str = "某个指定时间-->";
                byte time1 = (byte)(time / 128);
                byte time2 = (byte)(time % 128);
                bytes = new byte[] { 0xf0, 0x3b, 0x3b, (byte)ledID, 0x2, (byte)time2, (byte)time1, 0xf7 };
            }
        }
        Send(bytes);

    }

    /// <summary>
    /// 关闭所有自动发光，禁止发光状态灯会一直启用
    /// </summary>
    public static void setAllLedStop()
    {
        byte[] bytes = { 0xf0, 0x39, 0x00, 0xf7 };
        Send(bytes);
    }

    static public void setAllLedStart()
    {
        Debuger.Log("SetAllStart()");
        byte[] bytes = { 0xf0, 0x39, 0x01, 0xf7 };
        Send(bytes);
    }

    /// <summary>
    /// 关闭灯
    /// </summary>
    /// <param name="ledID">Led I.</param>
    static public void setExtinguish(int ledID)
    {
        ledID = 20 + ledID;
        byte[] bytes = null;
        string str = string.Empty;
        // After the offset this holds for any ledID of 0 or less, which sends the all-off message
        // instead of addressing a single LED.
        if (ledID < 21)
        {
            str = "led全灭-->";
            bytes = new byte[] { 0xf0, 0x3d, 0x3d, 0x0, 0x0, 0xf7 };
        }
        else
        {
            str = "某个led灭-->";
            bytes = new byte[] { 0xf0, 0x3d, 0x3d, (byte)ledID, 0x1, 0xf7 };
        }
        Send(bytes);
    }

    private static void startSendThread(byte[] bytes)
    {
        Thread thread = new Thread(Send);
        thread.IsBackground = true;
        thread.Start(bytes);
    }

    /// <summary>
    /// 数据发送函数
    /// </summary>
    static public void Send(object bytes1)
    {
        byte[] bytes = (byte[])bytes1;
        if (clientSocket == null || !clientSocket.Connected)
        {
            str = "断开";
            keys[0] = false;
            return;
        }
        // With a zero timeout, if the socket is not writable at that moment the bytes are not sent
        // and no status changes.
        if (clientSocket.Poll(0, SelectMode.SelectWrite))
        {
            try
            {
                clientSocket.Send(bytes);


            }
            catch (System.Exception e)
            {
                PianoWifiLink.isLink = false;
                keys[0] = false;
                str = "断开";
                Debuger.Log("--服务断开无法发送数据--" + e.ToString());
            }
        }
    }

    /// <summary>
    /// 读取数据，并更新按键状态
    /// </summary>
    static public void read()
    {
        if (clientSocket == null || !clientSocket.Connected)
        {
            keys[0] = false;
            // Clearing isRead here is what ends the read thread's loop.
            isRead = false;
            PianoWifiLink.isLink = false;
            str = "断开";
            Debuger.Log("--服务器对象为空或未连接到服务器--");
            return;
        }
        try
        {
            int len = clientSocket.Receive(data);
            // 0 bytes: the piano closed the link; closing here ends the read loop on the next read.
            if (len == 0) { clientSocket.Close(); return; }
            for (int i = 0; i < len; i++)
            {
                queueBuffer.Enqueue(data[i]);
                str1 += data[i] + "|";
            }
            str1 = "";

            if (queueBuffer.Count > 0) { PianoWifiLink.isLink = true; }

            while (queueBuffer.Count > 0)
            {
                byte key = (byte)(queueBuffer.Peek());
                //读到一个key 队列中可能数据太少，跳过，等待下一次读取
                if (key != 0xfe && queueBuffer.Count < 3)
                {
                    break;
                }

                // Any byte that is not one of the two message heads is dequeued and dropped, one
                // at a time, until a head byte is reached.
                key = (byte)queueBuffer.Dequeue();

                switch (key)
                {
                    case 0x9f://钢琴按键按下
                        for (int i = 0; i < 2; i++)
                        {
                            data[i] = (byte)queueBuffer.Dequeue();
                        }
                        // The first payload byte minus 20 is the key index, so 60 becomes key 40;
                        // the second payload byte is read but not used.
                        lock (ResetKeyDown) ResetKeyDown.Add(data[0] - 20);
                        break;

                    case 0x8f://钢琴按键弹起
                        for (int i = 0; i < 2; i++)
                        {
                            data[i] = (byte)queueBuffer.Dequeue();
                        }

                        lock (ResetKeyUp) ResetKeyUp.Add(data[0] - 20);
                        break;

                    case 0xfe:
                        break;
                    default:
                        break;
                }
            }


        }
        catch (System.Exception e)
        {
            // The link is marked down, but isRead stays set, so the read thread calls read again
            // and the null or disconnected check above then ends the loop.
            PianoWifiLink.isLink = false;
            keys[0] = false;
            str = "断开";
            Debuger.Log("--服务断开无法读取数据--" + e.ToString());
        }

    }


    /// <summary>
    /// 重置按键按下状态
    /// </summary>
    /// <param name="KeyID">Key I.</param>
    IEnumerator ReSetDownKey(int KeyID)
    {
        // Index 0 and values of 89 or more are left untouched; yield return -1 is an ordinary
        // value to Unity, so the flag is cleared on the next frame.
        if (KeyID < 89 && KeyID > 0)
        {
            yield return -1;
            keysDown[KeyID] = false;
        }
    }


    /// <summary>
    /// 重置按键弹起状态
    /// </summary>
    /// <param name="KeyID">Key I.</param>
    IEnumerator ReSetUpKey(int KeyID)
    {
        if (KeyID < 89 && KeyID > 0)
        {
            yield return -1;
            keysUp[KeyID] = false;
        }
    }

    public void isConnected(string Info)
    {
    }
}
