// The lesson server replacement (see LessonServer.cs): greetings, demo lessons, the student's
// profile, notifications, class grades and the app version.
using System;
using System.Linq;
using LitJson;

public partial class LessonServer
{
    void InfoRoutes()
    {
        routes["checkIsUpdateGreetings"] = r => Ok(Store["greetingsStamp"].ToString());
        routes["getCurrentTime"] = r =>
        {
            JsonData t = new JsonData();
            t["hour"] = DateTime.Now.Hour;
            t["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return Ok(t);
        };
        routes["getAllGreetings"] = r => Ok(Store["greetings"]);
        routes["demolesson"] = r =>
        {
            JsonData d = new JsonData();
            d["list"] = Store["demolessons"];
            return Ok(d);
        };
        // the teacher's name stands alone in the query (detail?<name>)
        routes["/api/teacher/detail"] = r =>
        {
            JsonData t = Rows("teachers", null, null).FirstOrDefault(x => r.Query.ContainsKey(x["name"].ToString()) || x["name"].ToString() == r["name"]);
            return t == null ? Fail("教师不存在") : Ok(t);
        };
        routes["/api/student/detail"] = r =>
        {
            JsonData s = Row("students", "phone", r["phone"]);
            if (s == null) return Fail("用户不存在");
            JsonData c = Row("classes", "cid", s["cid"]);
            JsonData d = new JsonData();
            d["name"] = s["nickname"];
            foreach (string k in new[] { "gender", "age", "description", "avatar" }) d[k] = s.Keys.Contains(k) ? s[k] : new JsonData("");
            d["gname"] = c != null && c.Keys.Contains("gname") ? c["gname"] : new JsonData("");
            d["cname"] = c != null ? c["name"] : new JsonData("");
            return Ok(d);
        };
        routes["getNotificationTop"] = r =>
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (JsonData n in Rows("notifications", null, null).OrderByDescending(n => n["in_time"].ToString()).Take(r.Int("number") > 0 ? r.Int("number") : 5)) list.Add(n);
            return Ok(list);
        };
        routes["getLessonScoreByStudent"] = r =>
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (JsonData g in Rows("lessonScores", "sid", r["sid"]).Where(g => g["cid"].ToString() == r["cid"]))
            {
                JsonData row = new JsonData();
                row["lesson"] = g;
                list.Add(row);
            }
            return Ok(list);
        };
        // the song list of the other server (203.0.113.10): the songs of the level asked
        routes["getExampleCourseList"] = r =>
        {
            JsonData d = new JsonData();
            d["error"] = 0;
            JsonData songs = new JsonData();
            songs.SetJsonType(JsonType.Array);
            foreach (JsonData song in Rows("exampleCourses", "songLevel", r["level"])) songs.Add(song);
            d["data"] = songs;
            return d;
        };
        routes["testNet"] = r => Ok("网络正常");
        routes["/api/version"] = r =>
        {
            JsonData v = Row("versions", "type", r["type"]);
            return v == null ? Fail("没有版本") : Ok(v);
        };
    }
}
