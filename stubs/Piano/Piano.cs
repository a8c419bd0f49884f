// Stand-in for the Wi-Fi piano (a device, not rebuilt). A TCP server on port 8000 sends the key
// frames typed on its console ("down <key> [velocity]" sends 0x9F key velocity, "up <key>" sends
// 0x8F key 0, key 21 is the lowest) and prints the LED commands it gets; a UDP responder on port
// 8001 answers "cmd=getip" with its address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class Piano
{
    readonly TcpListener listener;
    readonly UdpClient udp;
    readonly List<Socket> apps = new List<Socket>();
    readonly string address;
    /// <summary>What the stand-in prints: the LED commands, the requests it answers.</summary>
    public TextWriter Log = Console.Out;
    /// <summary>Every command the app sent, in order.</summary>
    public readonly List<byte[]> Received = new List<byte[]>();

    public Piano(string address)
    {
        this.address = address;
        listener = new TcpListener(IPAddress.Parse(address), 8000);
        listener.Start();
        udp = new UdpClient();
        udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        udp.Client.Bind(new IPEndPoint(IPAddress.Any, 8001));
        new Thread(Accept) { IsBackground = true }.Start();
        new Thread(Answer) { IsBackground = true }.Start();
    }

    public int Connected { get { lock (apps) return apps.Count; } }

    void Accept()
    {
        while (true)
        {
            Socket s;
            try { s = listener.AcceptSocket(); } catch (Exception) { return; }
            lock (apps) apps.Add(s);
            Log.WriteLine("[piano] app connected from " + s.RemoteEndPoint);
            new Thread(() => Read(s)) { IsBackground = true }.Start();
        }
    }

    void Read(Socket s)
    {
        byte[] buf = new byte[1024];
        while (true)
        {
            int n;
            try { n = s.Receive(buf); } catch (Exception) { n = 0; }
            if (n <= 0) { lock (apps) apps.Remove(s); return; }
            byte[] frame = new byte[n];
            Array.Copy(buf, frame, n);
            lock (Received) Received.Add(frame);
            Log.WriteLine("[piano] led " + BitConverter.ToString(frame).Replace('-', ' '));
        }
    }

    void Answer()
    {
        while (true)
        {
            IPEndPoint from = null;
            byte[] data;
            try { data = udp.Receive(ref from); } catch (Exception) { return; }
            string text = Encoding.ASCII.GetString(data);
            if (text.Contains("cmd=getip"))
            {
                byte[] reply = Encoding.ASCII.GetBytes("xcmd_rsp:8:cmd=getip=ok,ip=" + address + ",");
                udp.Send(reply, reply.Length, from);
            }
            Log.WriteLine("[piano] udp from " + from + ": " + text.Trim());
        }
    }

    /// <summary>A key pressed (true) or released on the piano.</summary>
    public void Key(bool down, int key, int velocity)
    {
        byte[] frame = { (byte)(down ? 0x9F : 0x8F), (byte)key, (byte)(down ? velocity : 0) };
        lock (apps) foreach (Socket s in apps.ToArray()) { try { s.Send(frame); } catch (Exception) { apps.Remove(s); } }
    }

    public void Close()
    {
        listener.Stop();
        udp.Close();
        lock (apps) foreach (Socket s in apps) s.Close();
    }

    public static void Main(string[] args)
    {
        Piano p = new Piano(args.Length > 0 ? args[0] : "127.0.0.3");
        Console.WriteLine("piano on " + p.address + ":8000; type down <key> [velocity] or up <key>");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ');
            if (w.Length >= 2 && (w[0] == "down" || w[0] == "up")) p.Key(w[0] == "down", int.Parse(w[1]), w.Length > 2 ? int.Parse(w[2]) : 100);
        }
        Thread.Sleep(500);
    }
}
