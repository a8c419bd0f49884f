// Stand-in for the teacher station (a program that commands the students' tablets; not rebuilt).
// It listens where getIpByClass says the teacher is (127.0.0.x, UDP 8001), answers a student's
// first datagram with a student id, prints every message a student sends, and sends each line
// typed on its console ("id|payload") to the students, in the encoding StudentClient reads
// (UTF-16 little-endian text).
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

    public Teacher(string address, int port)
    {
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
            bool known;
            lock (students) { known = students.Contains(from); if (!known) students.Add(from); }
            // the first datagram announces the student ("<address>上线了"): it gets its id
            if (!known && text.IndexOf('|') < 0)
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

    public void Close() { udp.Close(); }

    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "127.0.0.2";
        Teacher t = new Teacher(address, 8001);
        Console.WriteLine("teacher station on " + address + ":8001; type id|payload to send");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) t.Send(line.Trim());
        }
        Thread.Sleep(500);
    }
}
