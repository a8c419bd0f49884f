// Stand-in for the teacher station (a program that commands the students' tablets; not rebuilt).
// It listens where getIpByClass says the teacher is (127.0.0.x, UDP 8001), answers each
// announcement of a student with its id (the same for a known address), prints every message a
// student sends, and sends each line typed on its console ("id|payload") to the students, in the
// encoding StudentClient reads (UTF-16 little-endian text). On TCP 1110 it takes Link's frames
// (4-byte big-endian length, then a 4-byte type and UTF-8 text; type -1 is the heartbeat), prints
// them, and sends the lines typed as "tcp type|text" in the same frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class Teacher
{
    readonly UdpClient udp;
    readonly List<IPEndPoint> students = new List<IPEndPoint>();
    /// <summary>What the stand-in prints: every message a student sends.</summary>
    public TextWriter Log = Console.Out;
    /// <summary>The messages received, in order, as text.</summary>
    public readonly List<string> Received = new List<string>();

    readonly TcpListener tcp;
    readonly List<Socket> links = new List<Socket>();
    /// <summary>The frames received on TCP 1110, as "type|text" (heartbeats left out).</summary>
    public readonly List<string> ReceivedTcp = new List<string>();

    public Teacher(string address, int port)
    {
        tcp = new TcpListener(IPAddress.Parse(address), 1110);
        tcp.Start();
        new Thread(AcceptLinks) { IsBackground = true }.Start();
        udp = new UdpClient();
        udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        udp.Client.Bind(new IPEndPoint(IPAddress.Parse(address), port));
        new Thread(Receive) { IsBackground = true }.Start();
    }

    void Receive()
    {
        while (true)
        {
            IPEndPoint from = null;
            byte[] data;
            try { data = udp.Receive(ref from); } catch (Exception) { return; }
            string text = Encoding.Unicode.GetString(data);
            lock (Received) Received.Add(text);
            Log.WriteLine("[teacher] from " + from + ": " + text);
            lock (students) if (!students.Contains(from)) students.Add(from);
            // a datagram without '|' announces the student ("<address>上线了"): it gets its id
            if (text.IndexOf('|') < 0)
            {
                int id;
                lock (students) id = students.IndexOf(from) + 1;
                Send(id.ToString(), from);
            }
        }
    }

    void Send(string text, IPEndPoint to)
    {
        byte[] data = Encoding.Unicode.GetBytes(text);
        udp.Send(data, data.Length, to);
    }

    /// <summary>Sends a line ("id|payload") to every student that has announced itself.</summary>
    public void Send(string line)
    {
        lock (students) foreach (IPEndPoint s in students) Send(line, s);
    }

    public void Close() { udp.Close(); tcp.Stop(); lock (links) foreach (Socket s in links) s.Close(); }

    public int Links { get { lock (links) return links.Count; } }

    void AcceptLinks()
    {
        while (true)
        {
            Socket s;
            try { s = tcp.AcceptSocket(); } catch (Exception) { return; }
            lock (links) links.Add(s);
            new Thread(() => ReadLink(s)) { IsBackground = true }.Start();
        }
    }

    static byte[] ReadExactly(Socket s, int n)
    {
        byte[] b = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = s.Receive(b, got, n - got, SocketFlags.None);
            if (r <= 0) throw new IOException("closed");
            got += r;
        }
        return b;
    }

    static int Int(byte[] b, int o) { return b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]; }

    void ReadLink(Socket s)
    {
        try
        {
            while (true)
            {
                byte[] body = ReadExactly(s, Int(ReadExactly(s, 4), 0));
                int type = Int(body, 0);
                if (type == -1) continue;
                string text = type + "|" + Encoding.UTF8.GetString(body, 4, body.Length - 4);
                lock (ReceivedTcp) ReceivedTcp.Add(text);
                Log.WriteLine("[teacher] tcp from " + s.RemoteEndPoint + ": " + text);
            }
        }
        catch (Exception) { lock (links) links.Remove(s); }
    }

    /// <summary>Sends a frame (type, text) to every linked student.</summary>
    public void SendTcp(int type, string text)
    {
        byte[] payload = Encoding.UTF8.GetBytes(text);
        byte[] frame = new byte[8 + payload.Length];
        int length = 4 + payload.Length;
        for (int i = 0; i < 4; i++) { frame[i] = (byte)(length >> (24 - 8 * i)); frame[4 + i] = (byte)(type >> (24 - 8 * i)); }
        payload.CopyTo(frame, 8);
        lock (links) foreach (Socket s in links.ToArray()) { try { s.Send(frame); } catch (Exception) { links.Remove(s); } }
    }

    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "127.0.0.2";
        Teacher t = new Teacher(address, 8001);
        Console.WriteLine("teacher station on " + address + " (UDP 8001, TCP 1110); type id|payload, or tcp type|text");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string l = line.Trim();
            if (l.StartsWith("tcp ") && l.IndexOf('|') > 4) t.SendTcp(int.Parse(l.Substring(4, l.IndexOf('|') - 4)), l.Substring(l.IndexOf('|') + 1));
            else if (l.Length > 0) t.Send(l);
        }
        Thread.Sleep(500);
    }
}
