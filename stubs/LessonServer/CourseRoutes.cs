// The lesson server replacement (see LessonServer.cs): a grade's lessons, their course trees, the
// resources each node points at, and the files under the video host.
using System.Linq;
using LitJson;

public partial class LessonServer
{
    JsonData Children(object parentId)
    {
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (JsonData n in Rows("nodes", "parent_id", parentId)) list.Add(n);
        return list;
    }

    /// <summary>A node with its children below it, as getCourseByLessonId gives it.</summary>
    JsonData Tree(JsonData part)
    {
        JsonData t = new JsonData();
        t["part"] = part;
        t["nodes"] = new JsonData();
        t["nodes"].SetJsonType(JsonType.Array);
        foreach (JsonData child in Children(part["id"])) t["nodes"].Add(Tree(child));
        return t;
    }

    int FileCount(object id)
    {
        int count = 0;
        foreach (JsonData n in Rows("nodes", "parent_id", id))
        {
            count += FileCount(n["id"]);
            foreach (string k in new[] { "path", "txt_a", "txt_b", "stave_path" }) if (n.Keys.Contains(k) && n[k] != null) count++;
        }
        return count;
    }

    void CourseRoutes()
    {
        routes["getLessonByGid"] = r =>
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (JsonData l in Rows("lessons", "gid", r["gid"])) list.Add(l);
            return Ok(list);
        };
        routes["getChildCourse"] = r => Ok(Children(r["id"]));
        routes["getCourseByLessonId"] = r =>
        {
            JsonData lesson = Row("lessons", "id", r["id"]);
            return lesson == null ? Fail("课程不存在") : Ok(Tree(lesson));
        };
        routes["getFileCountByLesson"] = r => Ok(FileCount(r["id"]).ToString());
        routes["getResources"] = r =>
        {
            JsonData n = Row("nodes", "id", r["id"]);
            return n == null ? Fail("资源不存在") : Ok(n);
        };
    }
}
