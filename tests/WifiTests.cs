/*
 * Three end-to-end tests check the app's links to a fake piano and a fake teacher. The first two
 * run inside the app test host: they issue commands with Do or LogIn, then poll with Until until
 * UI text or the data the fake peer received matches. The third starts the piano, teacher and app
 * as separate mono processes inside a new network namespace. It feeds the app a command file on
 * stdin and checks the three logs once the run has ended.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WifiPianoTests : AppTest
{
    [Fact]
    public void LinkedPianoKeysShowOnTheKeyboardAndTheirLedsGoOff()
    {
        Piano piano = new Piano("127.0.0.3") { Log = TextWriter.Null };
        try
        {
            Do("key J");
            // Pressing J must lead to exactly one connection on the fake piano and to the app
            // reporting a link.
            Until(() => piano.Connected == 1 && PianoWifiLink.isLink);
            Until(() => Show("Canvas_Wifi/Log").Contains("连接成功"));
            piano.Key(true, 60, 100);
            Until(() => Show("Canvas_Wifi/Keyboard/Key (40)").Contains("{whiteDOWN}"));
            // After the key-down for note 60, the app must send back this frame, which carries 60
            // and 1. The list is locked while it is searched.
            Until(() => { lock (piano.Received) return piano.Received.Any(f => f.SequenceEqual(new byte[] { 0xf0, 0x3d, 0x3d, 60, 1, 0xf7 })); });
            piano.Key(false, 60, 0);
            Until(() => Show("Canvas_Wifi/Keyboard/Key (40)").Contains("{whiteUP}"));
            // the piano closes the link: the app sees it gone
            piano.Close();
            Until(() => !PianoWifiLink.isLink);
        }
        finally { piano.Close(); }
    }
}

public class TeacherLinkTests : AccountTest
{
    [Fact]
    public void LinkSendsIdAndPhoneQueuesMessagesAndComesBackAfterALostLink()
    {
        Teacher teacher = new Teacher("127.0.0.2", 8001) { Log = TextWriter.Null };
        Teacher again = null;
        try
        {
            LogIn("13800000001", "123456");
            Until(() => { lock (teacher.ReceivedTcp) return teacher.ReceivedTcp.Contains("1|13800000001"); });
            // The first TCP message the teacher gets must start with "0|", ahead of the "1|"
            // message that carries the phone number.
            Assert.StartsWith("0|", teacher.ReceivedTcp[0]);
            // Link queues what arrives; Client takes it out each frame
            Client client = Object.FindObjectOfType<Client>();
            // Disabling Client stops it draining Link.active, so the queued entries can be seen.
            client.enabled = false;
            // This entry has no '#'. The assertion after re-enabling shows that it is removed
            // along with the teacher's "5#你好".
            lock (Link.activeLock) Link.active.Add("no separator");
            teacher.SendTcp(5, "你好");
            Until(() => { lock (Link.activeLock) return Link.active.Contains("5#你好"); });
            client.enabled = true;
            Frames(0.1f);
            lock (Link.activeLock) Assert.Empty(Link.active);
            // sending waits for the first heartbeat, which clears cut
            Until(() => !Link.cut);
            Client.sendMes(3, "0.5");
            Until(() => { lock (teacher.ReceivedTcp) return teacher.ReceivedTcp.Contains("3|0.5"); });
            teacher.Close();
            // Closing the teacher must set cut. A new teacher on the same address and port then
            // receives the phone number again without a new login.
            Until(() => Link.cut);
            again = new Teacher("127.0.0.2", 8001) { Log = TextWriter.Null };
            Until(() => { lock (again.ReceivedTcp) return again.ReceivedTcp.Contains("1|13800000001"); });
        }
        finally { teacher.Close(); if (again != null) again.Close(); }
    }
}

/// <summary>The scan of the subnet and the broadcast run only inside a network namespace the test makes.</summary>
public class NetworkNamespaceTests
{
    [Fact]
    public void ScanFindsThePianoBroadcastFindsItsAddressAndLinkFindsTheTeacher()
    {
        string dir = System.AppDomain.CurrentDomain.BaseDirectory;
        // A unique temp directory holds the command file and the logs of all three processes.
        string data = Path.Combine(Path.GetTempPath(), "classroom-ns-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        string commands = string.Join("\n", new[] {
            "call Canvas_Wifi/Panel_Find/Btn_Find FindAndLink_UIController.OnFindButtonClick", "wait 55",
            "show Canvas_Wifi/Panel_Find/Content", "show Canvas_Wifi/Log",
            "call Canvas_Parts/Panel_Test Udp.init", "wait 2", "call Canvas_Parts/Panel_Test Udp.link home secret", "wait 1",
            "key J", "wait 1", "call Canvas_Parts/Panel_Test Link.LinkToTeacher", "wait 8", "quit" });
        File.WriteAllText(Path.Combine(data, "commands.txt"), commands + "\n");
        // The loopback is brought up and the broadcast address is routed to it, so the UDP
        // broadcast stays inside the namespace. The piano and teacher read stdin from sleep 120 to
        // stay running. pkill ends those sleeps after the app quits, and true makes the script
        // succeed.
        string script = "ip link set lo up; ip route add 255.255.255.255 dev lo; cd '" + dir + "'; " +
            "sleep 120 | mono Piano.exe 127.0.0.3 > '" + data + "/piano.log' 2>&1 & " +
            "sleep 120 | mono Teacher.exe 127.0.0.2 > '" + data + "/teacher.log' 2>&1 & sleep 1; " +
            "mono Start.exe --data '" + data + "' --server http://127.0.0.1:9 --piano 127.0.0.9 --piano-udp 255.255.255.255 < '" + data + "/commands.txt' > '" + data + "/app.log' 2>/dev/null; " +
            "sleep 1; pkill -P $$ sleep; true";
        // unshare -n runs the script in a fresh network namespace. Double quotes are escaped
        // because the script is wrapped in them.
        Process p = Process.Start(new ProcessStartInfo("unshare", "-n sh -c \"" + script.Replace("\"", "\\\"") + "\"") { UseShellExecute = false });
        // The 150 s limit exceeds the 120 s sleeps, which gives the pkill and shutdown time to
        // finish.
        Assert.True(p.WaitForExit(150000), "the run did not end");
        string app = File.ReadAllText(Path.Combine(data, "app.log")), piano = File.ReadAllText(Path.Combine(data, "piano.log")), teacher = File.ReadAllText(Path.Combine(data, "teacher.log"));
        // the scan has ended: the piano is listed once and the log keeps the end message
        Assert.True(app.Split(new[] { "text_Name \"127.0.0.3\"" }, System.StringSplitOptions.None).Length == 2 && app.Contains("搜索结束"), app + "\n--\n" + piano + "\n--\n" + teacher);
        Assert.Contains("cmd=setelianreconnect,ssid=home,pwd=secret", piano);
        Assert.Contains("app connected", piano);
        Assert.Contains("tcp from", teacher);
        // This line is reached only when every assertion has passed.
        Directory.Delete(data, true);
    }
}
