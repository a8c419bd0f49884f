/*
 * Scans every address that shares this device's first three octets for hosts that accept a TCP
 * connection on PianoWifiLink.serverPort, and collects the ones that answer into the shared
 * PianoIP array. StartFindAndLink starts a coordinator thread (MyThread) that splits host numbers
 * 1–254 into ThreadNumber ranges. A FindServerIP thread probes each range one address at a time,
 * starting a Linking thread per address and waiting on it for at most EndTime of
 * FindAndLink_UIController.keepTime. Progress is shared through the static RunNumber and schedule
 * counters, and destroying the component clears findThread, which stops all finders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Threading;
using System.Runtime.Serialization.Json;

public class FindAndLink : MonoBehaviour {
    /// <summary>
    /// Number of ranges the scan is split into; each overload that takes it overwrites it, and the
    /// value persists for later calls.
    /// </summary>
    private static int ThreadNumber = 10;
    /// <summary>
    /// Result slots, filled in order by successful probes; every StartFindAndLink overload returns
    /// this same array, so the caller sees entries appear while the scan runs.
    /// </summary>
    public static string[] PianoIP=new string[255];
    /// <summary>
    /// Per-address timeout, in seconds of keepTime.
    /// </summary>
    static float EndTime = 0.2f;
    static Thread findThread;
    /// <summary>
    /// Mirror of FindServerIP.RunNumber, read by the UI to detect the end of a scan.
    /// </summary>
    public static float schedule = 0;
    static string MyIP;
    void Update()
    {
        // Walks key indices 1 through 88 each frame and calls setExtinguish for every key whose
        // keysDown flag is set.
        for (int i = 1; i <= 88; i++)
        {
            if (PianoWifiLink.keysDown[i])
            {
                PianoWifiLink.setExtinguish(i);
            }
        }
    }
    public static string[] StartFindAndLink()
    {
        FindAndLink_UIController.keepTime = 0;
        MyThread myThread = new MyThread();
        findThread = new Thread(myThread.run);
        findThread.Start();
        return PianoIP;
    }
    public static string[] StartFindAndLink(int threadNumber)
    {
        ThreadNumber = threadNumber;
        FindAndLink_UIController.keepTime = 0;
        MyThread myThread = new MyThread();
        findThread = new Thread(myThread.run);
        findThread.Start();
        return PianoIP;
    }
    /// <summary>
    /// Unlike the other overloads, this one leaves keepTime alone; the UI's WaitFor resets it
    /// before calling.
    /// </summary>
    public static string[] StartFindAndLink(int threadNumber,float endTime)
    {
        ThreadNumber = threadNumber;
        EndTime = endTime;

        MyThread myThread = new MyThread();
        findThread = new Thread(myThread.run);
        
        Debuger.Log("Thread is Running");
        findThread.Start();
        return PianoIP;
    }
    public static void LinkPiano(string realPianoIP)
    {
        PianoWifiLink.serverIP = realPianoIP;
        PianoWifiLink.StartLink();
    }
    public static string[] getRealPianoIPandName(string[] pianoIPArray)
    {
          return new string[255];
    }
    public class MyThread
    {
        public void run()
        {
            // With ThreadNumber 4, 254 / 4 = 63 gives ranges 1–63, 64–126, 127–189 and 190–254;
            // the last range always runs to 254 to take the remainder of the integer division.
            for (int i = 1; i <= ThreadNumber; i++)
            {
                if (i == ThreadNumber)
                {
                    FindServerIP finder = new FindServerIP();
                    finder.startFindIpNumber = (i-1) * (254 / ThreadNumber) + 1;
                    finder.endFindIpNumber = 254;

                    Debuger.Log(finder.startFindIpNumber + "---------------" + finder.endFindIpNumber);

                    Thread finderThread = new Thread(finder.run);
                    finderThread.Start();
                    
                    break;
                }
                else if(i==1)
                {
                    FindServerIP finder = new FindServerIP();
                    // endFindIpNumber still holds its initial 1 here, so the first range starts at
                    // 1.
                    finder.startFindIpNumber = finder.endFindIpNumber;
                    finder.endFindIpNumber = (254 / ThreadNumber);
                    Debuger.Log(finder.startFindIpNumber + "---------------" + finder.endFindIpNumber);
                    Thread finderThread = new Thread(finder.run);
                    finderThread.Start();
                }
                else
                {
                    FindServerIP finder = new FindServerIP();
                    finder.startFindIpNumber = (i - 1) * (254 / ThreadNumber) + 1;
                    finder.endFindIpNumber = i * (254 / ThreadNumber);
                    Debuger.Log(finder.startFindIpNumber + "---------------" + finder.endFindIpNumber);
                    Thread finderThread = new Thread(finder.run);
                    finderThread.Start();
                }
            }
        }
    }
    public class FindServerIP
    {
        private string serverIP = string.Empty;
        public int startFindIpNumber = 1;
        public int endFindIpNumber = 1;
        /// <summary>
        /// Shared by all finder threads, it counts probed addresses across every range; after
        /// passing 253 it resets to 0 so the next scan counts from the start again.
        /// </summary>
        static int RunNumber=0;
        public void run()
        {
            indexServerIP(startFindIpNumber, endFindIpNumber);
        }
        public void indexServerIP(int firstIp,int lastIp)
        {
            for (; firstIp <= lastIp; firstIp++)
            {
                RunNumber++;
                schedule = RunNumber;
                if(RunNumber==1)
                {
                    Debuger.Log("Start Find Piano");
                }
                if(RunNumber>253)
                {
                    RunNumber = 0;
                    Debuger.Log("Find is Over!");
                }
                if (firstIp > 254)
                {
                    return;
                }
                // findThread is cleared when the component is destroyed, which ends the scan.
                if (findThread == null)
                {
                    return;
                }
                // Keeps MyIP up to and including its last dot and appends the host number, so
                // a.b.c.d with firstIp 57 probes a.b.c.57.
                serverIP = MyIP.Substring(0, MyIP.LastIndexOf(".") + 1) + firstIp;
                Linking linking = new Linking();
                linking.IP = serverIP;

                Thread linkThread = new Thread(linking.run);
                linkThread.Start();
                
                // Waits until this probe connects or EndTime seconds have passed since it started.
                // keepTime only advances in FindAndLink_UIController.Update, so the timeout counts
                // frame time; each probe keeps its own start, as several blocks wait at once.
                float begin = FindAndLink_UIController.keepTime;
                while (true)
                {
                    if (linking.isLink)
                    {
                        linking.clientSocket.Close();
                        linkThread.Abort();
                        break;
                    }
                    if (FindAndLink_UIController.keepTime - begin >= EndTime || findThread == null)
                    {
                        // On timeout or stop, the socket is closed only if SocketConnect has
                        // already created one.
                        if (linking.clientSocket != null) linking.clientSocket.Close();
                        linkThread.Abort();
                        break;
                    }
                    
                }
                
            }
            
        }
    }
    public class Linking
    {
        public Socket clientSocket;
        public string IP;
        // Set once this probe has connected (each probe has its own, so one block's find does
        // not end another block's scan).
        public bool isLink;
        public void run()
        {
            SocketConnect(IP);
        }
        /// <summary>
        /// Closes only a connected socket, but always drops the reference so SocketConnect starts
        /// from a fresh one.
        /// </summary>
        public void destroySocket()
        {
            if (clientSocket != null && clientSocket.Connected)
            {
                clientSocket.Close();
            }
            clientSocket = null;
        }
        public void SocketConnect(string TestserverIP)
        {
            destroySocket();
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(TestserverIP), PianoWifiLink.serverPort);

            try
            {
                // Connect blocks until it succeeds or throws; a failed connection lands in the
                // catch with isLink still false, so the finder waits out EndTime.
                clientSocket.Connect(ipep);
                // Locking the shared array keeps concurrent probes from claiming the same empty
                // slot; the address goes into the first null entry.
                lock (PianoIP)
                for (int i = 0; i < PianoIP.Length; i++)
                {
                    if (PianoIP[i] == null)
                    {
                        PianoIP[i] = IP;
                        Debuger.Log("添加成功+++++++++++++++++++++++++++" + IP);
                        clientSocket.Close();
                        break;
                    }
                    
                }
                // Set even when all 255 slots are already taken, so the finder stops waiting
                // either way.
                isLink = true;
                
            }
            catch(Exception e)
            {
                Debuger.Log(e.ToString() + "++++++++++++++++++++++" + IP);
            }
        }

    }
    void Start()
    {
        // MyIP is static and read by the finder threads, so a scan needs this Start to have run
        // first.
        MyIP = GetIP();
    }
    string GetIP()
    {
        string mHostName = Dns.GetHostName();
        IPHostEntry mIPHostEntry = Dns.GetHostEntry(mHostName);
        IPAddress[] mIPAddress = mIPHostEntry.AddressList;
        // Uses the last IPv4 entry of the host's address list as this device's address. The scan
        // builds its target addresses from it.
        for (int i = mIPAddress.Length - 1; i >= 0; i--)
        {
            if (mIPAddress[i].AddressFamily == AddressFamily.InterNetwork)
                return mIPAddress[i].ToString();
        }
        // With no IPv4 entry, the last address of any family is used; an empty list would make
        // this index -1 and throw.
        return mIPAddress[mIPAddress.Length - 1].ToString();
    }
    void OnDestroy()
    {
        if (findThread == null)
            return;
        // Aborting stops only the coordinator; the finder and wait loops stop because they check
        // for findThread being null.
        findThread.Abort();
        findThread = null;
    }
    
}
