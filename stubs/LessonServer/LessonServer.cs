// Replacement for the school's lesson server (not available here): a small HTTP server on
// 127.0.0.1 that is also the HTTP proxy the start points http_proxy at, so it answers for every
// fixed host the app names (app.lessons.example, video.lessons.example, 203.0.113.10). It keeps a
// store in memory, seeded from data.json beside it, and does the real work: a login checks the
// password, a registration or reset needs the code it "sent" (printed here: the SMS service is a
// stand-in), and what is uploaded is stored and read back by the next request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

public partial class LessonServer
{
    public class Request
    {
        public string Host, Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public string this[string key] { get { string v; return Query.TryGetValue(key, out v) ? v : null; } }
        public int Int(string key) { int v; return int.TryParse(this[key], out v) ? v : 0; }
    }

    /// <summary>What the server prints (sent codes, uploads); standard output by default.</summary>
    public TextWriter Log = Console.Out;
    public JsonData Store;
    public int Port { get; private set; }
    readonly TcpListener listener;
    readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>();
    readonly Dictionary<string, string> codes = new Dictionary<string, string>();
    readonly Random random = new Random();
    readonly string files;

    public LessonServer(string dataFile, int port)
    {
        Store = JsonMapper.ToObject(File.ReadAllText(dataFile, Encoding.UTF8));
        listener = new TcpListener(IPAddress.Loopback, port);
        files = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");
        AccountRoutes();
        InfoRoutes();
        CourseRoutes();
        HomeworkRoutes();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
        LessonServer server = new LessonServer(data, port);
        server.Start();
        Console.WriteLine("lesson server on http://127.0.0.1:" + server.Port + " (use it as http_proxy)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(() =>
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch (Exception) { return; }
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Stop(); }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                string requestLine = ReadLine(stream);
                if (string.IsNullOrEmpty(requestLine)) return;
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
                {
                    int i = line.IndexOf(':');
                    if (i > 0) headers[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
                string body = "";
                string len;
                if (headers.TryGetValue("Content-Length", out len) && int.Parse(len) > 0)
                {
                    byte[] buf = new byte[int.Parse(len)];
                    int read = 0;
                    while (read < buf.Length) { int n = stream.Read(buf, read, buf.Length - read); if (n <= 0) break; read += n; }
                    body = Encoding.UTF8.GetString(buf, 0, read);
                }
                string target = requestLine.Split(' ')[1];
                Uri uri = target.StartsWith("http") ? new Uri(target) : new Uri("http://" + (headers.ContainsKey("Host") ? headers["Host"] : "localhost") + target);
                Request req = new Request { Host = uri.Host, Path = Uri.UnescapeDataString(uri.AbsolutePath) };
                Parse(uri.Query.TrimStart('?'), req.Query);
                Parse(body, req.Query);
                byte[] content;
                int status = 200;
                string type = "application/json; charset=utf-8";
                object result;
                lock (Store) result = Handle(req);
                if (result == null) { status = 404; content = Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
                else if (result is byte[]) { content = (byte[])result; type = "application/octet-stream"; }
                else content = Encoding.UTF8.GetBytes(result is JsonData ? ((JsonData)result).ToJson() : result.ToString());
                string head = "HTTP/1.0 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                byte[] h = Encoding.ASCII.GetBytes(head);
                stream.Write(h, 0, h.Length);
                stream.Write(content, 0, content.Length);
            }
            catch (Exception e) { Log.WriteLine("[lesson server] " + e.Message); }
        }
    }

    static string ReadLine(Stream s)
    {
        List<byte> bytes = new List<byte>();
        int b;
        while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') bytes.Add((byte)b);
        return Encoding.UTF8.GetString(bytes.ToArray());
    }

    static void Parse(string query, Dictionary<string, string> into)
    {
        foreach (string pair in query.Split('&'))
        {
            if (pair.Length == 0) continue;
            int i = pair.IndexOf('=');
            string k = Uri.UnescapeDataString((i < 0 ? pair : pair.Substring(0, i)).Replace('+', ' '));
            string v = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            if (!into.ContainsKey(k)) into[k] = v;
        }
    }

    object Handle(Request req)
    {
        Func<Request, object> route;
        string name = req.Path.TrimEnd('/');
        name = name.Substring(name.LastIndexOf('/') + 1);
        if (routes.TryGetValue(req.Path.TrimEnd('/'), out route) || routes.TryGetValue(name, out route)) return route(req);
        // the files the lesson host and the video host hold (pictures, videos, MIDI and bar texts)
        string file = Path.Combine(files, req.Host + req.Path);
        if (req.Path.Length > 1 && File.Exists(file)) return File.ReadAllBytes(file);
        return null;
    }

    static JsonData Answer(int code, object detail)
    {
        JsonData d = new JsonData();
        d["code"] = code;
        d["detail"] = detail == null ? null : detail is JsonData ? (JsonData)detail : new JsonData(detail);
        d["description"] = detail is string ? (string)detail : (code == 200 ? "ok" : "error");
        return d;
    }
    static JsonData Ok(object detail) { return Answer(200, detail); }
    static JsonData Fail(string why) { return Answer(400, why); }

    /// <summary>The rows of a table in the store whose field equals the value.</summary>
    public IEnumerable<JsonData> Rows(string table, string field, object value)
    {
        if (!Store.Keys.Contains(table)) yield break;
        foreach (JsonData row in Store[table])
            if (value == null || (row.Keys.Contains(field) && row[field].ToString() == value.ToString())) yield return row;
    }
    JsonData Row(string table, string field, object value) { return Rows(table, field, value).FirstOrDefault(); }

    void AccountRoutes()
    {
        routes["isPhoneExist"] = r => Row("students", "phone", r["phone"]) == null ? Answer(200, "手机号未注册") : Answer(201, "手机号已注册");
        routes["phonelogin"] = r =>
        {
            JsonData s = Row("students", "phone", r["phone"]);
            if (s == null) return Fail("用户不存在");
            if (s["password"].ToString() != r["password"]) return Fail("密码错误");
            return Ok(s);
        };
        routes["sendSMSValiCode"] = r =>
        {
            string code = random.Next(100000, 999999).ToString();
            codes[r["phone"] + "|" + r["type"]] = code;
            Log.WriteLine("[lesson server] SMS to " + r["phone"] + " (" + r["type"] + "): " + code);
            return Ok("验证码已发送");
        };
        routes["phonereg"] = r =>
        {
            if (!CodeMatches(r["reg_phone"], "reg", r["valicode"])) return Fail("验证码错误");
            if (Row("students", "phone", r["reg_phone"]) != null) return Fail("手机号已注册");
            if (string.IsNullOrEmpty(r["reg_password"])) return Fail("密码不能为空");
            JsonData s = new JsonData();
            s["sid"] = Store["students"].Count + 1;
            s["nickname"] = r["reg_nickname"];
            s["phone"] = r["reg_phone"];
            s["password"] = r["reg_password"];
            s["school_id"] = 1; s["gid"] = 1; s["cid"] = 1;
            Store["students"].Add(s);
            return Ok("注册成功");
        };
        routes["isVelicodeRight"] = r => CodeMatches(r["phone"], "forgetpwd", r["valicode"]) ? Ok("验证码正确") : Fail("验证码错误");
        routes["phoneforgetpwd"] = r =>
        {
            JsonData s = Row("students", "phone", r["phone"]);
            if (s == null) return Fail("用户不存在");
            if (!CodeMatches(r["phone"], "forgetpwd", r["valicode"])) return Fail("验证码错误");
            s["password"] = r["newpwd"];
            return Ok("密码已重置");
        };
        routes["getIpByClass"] = r =>
        {
            JsonData c = Row("classes", "cid", r["cid"]);
            return c == null ? Fail("班级不存在") : Ok(c);
        };
    }

    bool CodeMatches(string phone, string type, string code)
    {
        string sent;
        return phone != null && codes.TryGetValue(phone + "|" + type, out sent) && sent == code;
    }
}
