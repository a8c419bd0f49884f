// The start: the shortest program that does the engine's part. It sets the settings, builds the
// scene (Scene.cs), runs the frame loop, and reads typed commands between frames (Commands.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>Settings: the data folder (persistentDataPath, PlayerPrefs) and the lesson server (http_proxy).</summary>
    public static void Configure(string dataDir, string server) { Configure(dataDir, server, "127.0.0.3", "127.0.0.3"); }

    /// <summary>The Wi-Fi piano's fixed addresses (10.10.10.254, the broadcast) pointed at this machine.</summary>
    public static void Configure(string dataDir, string server, string piano, string pianoUdp)
    {
        PianoWifiLink.serverIP = piano;
        Udp.udpIP = pianoUdp;
        // Relative folders resolve against the working directory; the folder and its persistent
        // subfolder are created if they are missing.
        dataDir = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(dataDir);
        // The app sees an Android platform, with its writable data under dataDir and its read-only
        // assets and Resources beside the executable.
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Path.Combine(dataDir, "persistent");
        Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        Application.dataPath = Path.Combine(dataDir, "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        // The path is set before Reload, so saved preferences come from this data folder.
        PlayerPrefs.filePath = Path.Combine(dataDir, "PlayerPrefs.txt");
        PlayerPrefs.Reload();
        Resources.root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        Environment.SetEnvironmentVariable("http_proxy", server);
    }

    public static int Main(string[] args)
    {
        // The server falls back to an existing http_proxy variable when no --server option is
        // given.
        string data = "run", server = Environment.GetEnvironmentVariable("http_proxy") ?? "http://127.0.0.1:8080", piano = "127.0.0.3", pianoUdp = null;
        // Options are read in pairs, so a trailing option with no value is ignored, as is any
        // unknown option; --piano-udp defaults to --piano.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--server") server = args[i + 1];
            else if (args[i] == "--piano") piano = args[i + 1];
            else if (args[i] == "--piano-udp") pianoUdp = args[i + 1];
        }
        Configure(data, server, piano, pianoUdp ?? piano);
        Scene.Build();

        Queue<string> lines = new Queue<string>();
        bool eof = false;
        // Standard input is read on a background thread so frames keep running while no line has
        // arrived; the queue and eof are shared and touched only under the lock.
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lock (lines) lines.Enqueue(line);
            lock (lines) eof = true;
        }) { IsBackground = true }.Start();

        float waitUntil = 0;
        while (!Engine.quitRequested)
        {
            Engine.Frame();
            // At a target of 30 frames a second, each frame sleeps 33 ms.
            Thread.Sleep(1000 / Application.targetFrameRate);
            // During a wait, frames still run but no command is taken.
            if (Time.realtimeSinceStartup < waitUntil) continue;
            string cmd = null;
            lock (lines)
            {
                // The loop ends only when every queued line has run and input has closed.
                if (lines.Count > 0) cmd = lines.Dequeue();
                else if (eof) break;
            }
            if (cmd == null || cmd.Trim().Length == 0) continue;
            Console.WriteLine("> " + cmd);
            // The echo is followed by the command's output, or by "! " and the error; errors
            // thrown inside call's reflected method are unwrapped so their own message shows.
            try { waitUntil = Time.realtimeSinceStartup + Commands.Run(cmd, Console.Out); }
            catch (Exception e) { Console.WriteLine("! " + (e is System.Reflection.TargetInvocationException ? e.InnerException : e).Message); }
        }
        Engine.Quit();
        // the engine ends the app's threads with it
        Environment.Exit(0);
        return 0;
    }
}
