using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the app as the start does: a lesson server on a free loopback port, a fresh
/// data folder, the scene built, frames run between typed commands.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected readonly LessonServer Server;
    protected readonly StringWriter ServerLog = new StringWriter();
    protected readonly string Data;

    protected AppTest() : this(null) { }

    protected AppTest(string playerPrefs)
    {
        Data = Path.Combine(Path.GetTempPath(), "classroom-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        if (playerPrefs != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.txt"), playerPrefs);
        Server = new LessonServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"), 0) { Log = TextWriter.Synchronized(ServerLog) };
        Server.Start();
        // a fresh process: the app's static fields back at their first values
        foreach (Type t in typeof(GameData).Assembly.GetTypes())
            if (t.TypeInitializer != null && !t.ContainsGenericParameters) t.TypeInitializer.Invoke(null, null);
        Program.Configure(Data, "http://127.0.0.1:" + Server.Port);
        AndroidJavaObject.output = TextWriter.Null;
        lock (AndroidJavaObject.sent) AndroidJavaObject.sent.Clear();
        Scene.Build();
        // the start runs a frame before the first command
        Engine.Frame();
    }

    /// <summary>Runs one of the start's commands, then a frame.</summary>
    protected string Do(string command)
    {
        StringWriter output = new StringWriter();
        float wait = Commands.Run(command, output);
        Frames(wait);
        return output.ToString();
    }

    protected string Show(string path) { return Do("show " + path); }

    protected static void Frames(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        do { Engine.Frame(); Thread.Sleep(10); } while (Time.realtimeSinceStartup < end);
    }

    /// <summary>Runs frames until the condition holds (fails after ten seconds).</summary>
    protected static void Until(Func<bool> condition)
    {
        float end = Time.realtimeSinceStartup + 10;
        while (!condition())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            Engine.Frame();
            Thread.Sleep(10);
        }
    }

    /// <summary>Plays along on the USB piano: each note as it lights (every other one a key too high when half), until done.</summary>
    protected static void PlayAlong(Func<bool> done, bool half = false)
    {
        int seen, count = 0;
        lock (AndroidJavaObject.sent) seen = AndroidJavaObject.sent.Count;
        Until(() =>
        {
            int[] lit;
            lock (AndroidJavaObject.sent) { lit = LitKeys(seen); seen = AndroidJavaObject.sent.Count; }
            foreach (int key in GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING ? lit : new int[0])
            {
                int note = key + (half && count++ % 2 == 1 ? 1 : 0);
                Commands.Run("piano down " + note, TextWriter.Null);
                Frames(0.05f);
                Commands.Run("piano up " + note, TextWriter.Null);
            }
            return done();
        });
    }

    /// <summary>The keys (MIDI notes) lit on the USB piano, from the first-th frame sent on.</summary>
    protected static int[] LitKeys(int first = 0)
    {
        // SetLightBright frames: 4 240 77 76 4 76 69 <key> 6 <colour>, colour 1 (red) when lit
        lock (AndroidJavaObject.sent)
            return AndroidJavaObject.sent.Skip(first).Where(b => b.Length == 12 && b[6] == 69 && b[9] == USBData.Red).Select(b => (int)b[7]).ToArray();
    }

    protected static bool Shown(string path)
    {
        try { return Commands.Find(path).activeInHierarchy; } catch (ArgumentException) { return false; }
    }

    /// <summary>The code the lesson server printed for this phone.</summary>
    protected string SentCode(string phone)
    {
        string line = ServerLog.ToString().Split('\n').Last(l => l.Contains("SMS to " + phone));
        return line.Substring(line.LastIndexOf(' ') + 1).Trim();
    }

    public virtual void Dispose()
    {
        if (StudentClient.client != null) { StudentClient.client.Close(); StudentClient.client = null; }
        // the app's socket threads end with their sockets, as they do when the app quits
        Link.OnApplicationQuit();
        PianoWifiLink.destroySocket();
        Engine.Reset();
        Server.Stop();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
