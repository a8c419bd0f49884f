// The lesson server replacement (see LessonServer.cs): a lesson's homework, the student's results
// and answers, which the uploads store and the next request returns.
using System.Linq;
using LitJson;

public partial class LessonServer
{
    JsonData Table(string name)
    {
        if (!Store.Keys.Contains(name)) { Store[name] = new JsonData(); Store[name].SetJsonType(JsonType.Array); }
        return Store[name];
    }

    /// <summary>Stores an upload: a new row, or the row with the given id updated.</summary>
    JsonData Upsert(string table, Request r, params string[] fields)
    {
        JsonData row = r["id"] != null ? Row(table, "id", r["id"]) : null;
        if (row == null)
        {
            row = new JsonData();
            row["id"] = Table(table).Count + 1;
            Table(table).Add(row);
        }
        foreach (string f in fields) if (r[f] != null) row[f] = r[f];
        Log.WriteLine("[lesson server] stored " + table + ": " + row.ToJson());
        return row;
    }

    void HomeworkRoutes()
    {
        routes["getHomeTaskByLessonId"] = r =>
        {
            JsonData hw = Rows("nodes", "parent_id", r["lessonId"]).FirstOrDefault(n => n["type"].ToString() == "107");
            return Ok(hw == null ? null : hw["id"]);
        };
        routes["getStuResult"] = r =>
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (JsonData row in Rows("results", "sid", r["sid"]).Where(x => x["part_id"].ToString() == r["partIds"]).Reverse()) list.Add(row);
            return Ok(list);
        };
        routes["uploadOrUpdateStuResult"] = r => Ok(Upsert("results", r, "sid", "part_id", "score", "playRecord", "play_record", "error_flag", "s_yingao", "s_jieou", "s_shizhi"));
        routes["getStuHomeworkAnswer"] = r =>
            Ok(Rows("answers", "sid", r["sid"]).LastOrDefault(x => x["hid"].ToString() == r["hid"]));
        routes["submitOrUpdateStuHomeworkAnswer"] = r => Ok(Upsert("answers", r, "sid", "hid", "answer"));
    }
}
