// The scene the engine would load, built as the code looks it up: objects named as the scripts'
// fields and GameObject.Find name them, children at the indexes GetChild reads, and the
// references one panel hands to another. Wire() gives each unset field of an engine type a child
// named after the field (or the descendant that already has that name), carrying the field's
// component, and points each unset field of the app's own types at the one such component in
// the scene. Engine scenes are not written: this is only what the code needs to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Types from this assembly are the app's scripts; EngineType and Wire treat every other
    /// component type differently.
    /// </summary>
    static readonly Assembly app = typeof(GameData).Assembly;
    /// <summary>
    /// Holds the top-level objects made by Make, which stay inactive until Build switches them on.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    static GameObject camera;

    /// <summary>Creates (or finds) the object at path below parent, with the given components.</summary>
    public static GameObject Make(Transform parent, string path, params Type[] components)
    {
        Transform t = parent;
        // An existing part is reused, so "Signs/Line" made after "Signs/Reference" shares the same
        // Signs object.
        foreach (string part in path.Split('/'))
        {
            Transform next = t == null ? null : t.Find(part);
            if (next == null)
            {
                GameObject go = new GameObject(part);
                // A new object with no parent becomes an inactive root, so its scripts do not
                // start before the scene is wired.
                if (t != null) go.transform.SetParent(t, false);
                else { go.SetActive(false); roots.Add(go); }
                next = go.transform;
            }
            t = next;
        }
        // A component already on the object is not added a second time.
        foreach (Type c in components) if (t.GetComponent(c) == null) Add(t.gameObject, c);
        return t.gameObject;
    }

    static Component Add(GameObject go, Type type)
    {
        Component c = go.AddComponent(type);
        // A Button or Toggle is given an Image as well when the object has none.
        if ((c is Button || c is Toggle) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
        return c;
    }

    public static T Make<T>(Transform parent, string path) where T : Component { return (T)Make(parent, path, typeof(T)).GetComponent(typeof(T)); }

    public static void Set(object target, string field, object value)
    {
        // The field is found by name whether it is public or private.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

    static bool EngineType(Type t)
    {
        // Engine-type fields get an object made for them, while fields of the app's own types only
        // ever point at components that already exist.
        return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly != app);
    }

    /// <summary>Fills the unset fields of every component below the roots (see the top of this file).</summary>
    static void Wire()
    {
        for (bool changed = true; changed;)
        {
            changed = false;
            // The object list is copied first because filling a field can add objects to the scene
            // during the pass.
            foreach (GameObject go in Engine.AllGameObjects().ToArray())
                foreach (Component c in go.GetComponents<Component>())
                {
                    // Only components of the app's own assembly have their fields filled.
                    if (c.GetType().Assembly != app) continue;
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Only fields a scene could set are considered: public or SerializeField,
                        // not HideInInspector, and still null, so anything set by hand is never
                        // overwritten.
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
                        if (EngineType(f.FieldType))
                        {
                            // A descendant with the field's name is preferred, so a field reaches
                            // an object that Build placed deeper under that name; otherwise a
                            // child with that name is created.
                            Transform found = FindBelow(c.transform, f.Name);
                            GameObject target = found != null ? found.gameObject : Make(c.transform, f.Name);
                            // A GameObject field takes the object itself; a component field takes
                            // that object's existing component of the type, or a new one.
                            f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target
                                : target.GetComponent(f.FieldType) ?? Add(target, f.FieldType));
                            changed = true;
                        }
                        else if (typeof(Component).IsAssignableFrom(f.FieldType))
                        {
                            Component[] all = Engine.AllGameObjects().Select(g => g.GetComponent(f.FieldType)).Where(x => x != null).ToArray();
                            // An app-type field is linked only when the scene holds exactly one
                            // such component; if there are none, or several, the field stays null.
                            if (all.Length == 1) { f.SetValue(c, all[0]); changed = true; }
                        }
                    }
                }
        }
    }

    static Transform FindBelow(Transform t, string name)
    {
        // The search is breadth-first, so the shallowest match wins, and t itself is never
        // matched.
        Queue<Transform> q = new Queue<Transform>();
        foreach (Transform c in t) q.Enqueue(c);
        while (q.Count > 0)
        {
            Transform x = q.Dequeue();
            if (x.name == name) return x;
            foreach (Transform c in x) q.Enqueue(c);
        }
        return null;
    }

    /// <summary>Builds the scene and starts it (Awake and OnEnable run as the roots become active).</summary>
    public static void Build()
    {
        // Build starts from an empty roots list before it makes the scene anew.
        roots.Clear();
        Engine.Reset();
        // The camera root carries the app-wide scripts, and its MainCamera tag lets lookups by
        // that tag find it.
        camera = Make(null, "Main Camera", typeof(Camera), typeof(Manager), typeof(StudentClient), typeof(SoundManager), typeof(FindFileManager));
        camera.tag = "MainCamera";
        Transform canvas = Make(null, "Canvas").transform;

        // The panels are built before Wire, so fields set by hand are already non-null and Wire
        // leaves them alone.
        BuildLogin(canvas);
        BuildClass(canvas, camera.GetComponent<StudentClient>());
        BuildInfo(canvas);
        BuildHomework(canvas);
        BuildSongs(canvas);
        BuildParts(canvas);
        BuildWifi(canvas);

        // Wiring runs while every root is still inactive, so the scripts see their fields filled
        // when they start.
        Wire();
        foreach (GameObject root in roots) root.SetActive(true);
    }

    /// <summary>上课：教师端消息打开的各个面板（StudentClient、InClassManager 读取），跟弹的闪图模板，钢琴测试面板</summary>
    static void BuildClass(Transform canvas, StudentClient client)
    {
        Make(camera.transform, "Signs");
        Transform inClass = Hidden(Make(canvas, "Panel_InClass", typeof(InClassManager))).transform;
        Make(inClass, "Img_SheetMusic", typeof(Image));
        // The evaluate panel sits under Panel_InClass and is also handed to PlaySongManager, so
        // both refer to one object.
        GameObject evaluate = Hidden(Make(inClass, "panel_Evaluate", typeof(UIPanelEvaluate)));
        // Three star images, Star0 to Star2, go under one Panel_Star.
        for (int i = 0; i < 3; i++) Make(evaluate.transform, "Panel_Star/Star" + i, typeof(Image));
        Hidden(Make(inClass, "Panel_Tips"));
        Make<Button>(inClass, "Panel_Tips/Btn_Close");
        Transform teacher = Hidden(Make(canvas, "Panel_Teacher", typeof(Player))).transform;
        Hidden(Make(teacher, "ShowLoG", typeof(Image)));
        Transform video = Hidden(Make(canvas, "Panel_PlayVideo")).transform;
        GameObject player = Make(video, "Video", typeof(RawImage), typeof(MediaPlayerCtrl), typeof(VideoPlay));
        // VideoPlay is pointed at the MediaPlayerCtrl on its own object.
        Set(player.GetComponent<VideoPlay>(), "mediaPlayerCtrl", player.GetComponent<MediaPlayerCtrl>());
        Transform song = Hidden(Make(canvas, "Panel_PlaySong", typeof(PlaySongManager))).transform;
        Make(song, "Signs/Reference");
        Make(song, "Signs/Line");
        Set(song.GetComponent<PlaySongManager>(), "Img_Reference", song.Find("Signs/Reference").gameObject);
        Set(song.GetComponent<PlaySongManager>(), "panel_Evaluate", evaluate);
        Transform screen = Hidden(Make(canvas, "Panel_Screen")).transform;
        // StudentClient and InClassManager get the same four panels; only StudentClient also gets
        // Panel_InClass.
        foreach (object target in new object[] { client, inClass.GetComponent<InClassManager>() })
        {
            if (target == client) Set(client, "Panel_InClass", inClass);
            Set(target, "Panel_Teacher", teacher);
            Set(target, "Panel_PlayVideo", video);
            Set(target, "Panel_PlaySong", song);
            Set(target, "Panel_Screen", screen);
        }
        Set(teacher.GetComponent<Player>(), "Panel_PlayVideo", video);
        Manager manager = camera.GetComponent<Manager>();
        Set(manager, "Panel_PlayVideo", video);
        // One sign template is shared by Manager and PlaySongManager.
        GameObject sign = Template(canvas, "Img_Sign", typeof(Image));
        Set(manager, "Img_Sign", sign);
        Set(song.GetComponent<PlaySongManager>(), "Img_Sign", sign);

        // 跟弹闪图：音符盘（每个音符一张图）、琴键、进度线
        Transform prefabs = Hidden(Make(canvas, "Prefabs")).transform;
        // The last argument sets how many note groups each prefab has, from 1 to 4.
        Flash<PinaoFlash>(prefabs, "B13_Flash", inClass, 2);
        Flash<ElasticPinao>(prefabs, "B3_Flash", inClass, 1);
        Flash<ElasticPinao>(prefabs, "C2_Flash", inClass, 1);
        Flash<PinaoFlashOneSpectrum>(prefabs, "C3_Flash", inClass, 1);
        Flash<PinaoFlashDoubleSpectrum>(prefabs, "C4_Flash", inClass, 2);
        Flash<PinaoFlashDoubleSpectrum>(prefabs, "C5_Flash", inClass, 2);
        // C6_Flash to C9_Flash each get four note groups.
        for (int i = 6; i <= 9; i++) Flash<PinaoFlashFourSpectrum>(prefabs, "C" + i + "_Flash", inClass, 4);

        // 钢琴测试面板：灯光、静音、颜色和音色按钮（Manager）
        Transform piano = Make(null, "Canvas_Piano").transform;
        // Canvas_Piano is a second root, so it too stays inactive until Build ends.
        foreach (string b in new[] { "Btn_PutOutAllLight", "Btn_PutUpAllLight", "Btn_AllMute", "Btn_LightRed", "Btn_LightBlue" }) Make(piano, b, typeof(Button));
        GameObject voice = Template(piano, "Voices/prefab", typeof(Button));
        Make(voice.transform, "Text", typeof(Text));
        Set(manager, "prefab", voice);
        // The 88 keys, Key0 to Key87, each have their index set to their position.
        for (int i = 0; i < 88; i++) Set(Make(piano, "Keys/Key" + i, typeof(Image), typeof(Key)).GetComponent<Key>(), "index", i);
    }

    static void Flash<T>(Transform prefabs, string name, Transform inClass, int notes) where T : Component
    {
        GameObject flash = Make(prefabs, name, typeof(T));
        for (int n = 1; n <= notes; n++)
            for (int i = 0; i < 12; i++) Make(flash.transform, "note_" + n + "/" + i, typeof(Image));
        for (int i = 0; i < 15; i++) Make(flash.transform, "keys_1/" + i, typeof(Image));
        Make(flash.transform, "Line");
        // InClassManager must have a field named exactly as the prefab, such as B13_Flash.
        Set(inClass.GetComponent<InClassManager>(), name, flash);
    }

    static void BuildLogin(Transform canvas)
    {
        // 欢迎页：HelloPage 隐藏的是它的父物体
        Transform hello = Make(canvas, "Panel_Hello").transform;
        GameObject pager = Make(hello, "Scroll", typeof(ScrollRect), typeof(HelloPage), typeof(InitResource));
        // The item template is hidden, and its button child btn is made under it.
        Hidden(Make(pager.transform, "Content/Item", typeof(Image), typeof(Item)));
        Make(pager.transform, "Content/Item/btn", typeof(Button));
        Toggle dot = Hidden(Make(hello, "Toggles/prefabToggle", typeof(Toggle))).GetComponent<Toggle>();
        // The dot template joins the ToggleGroup on Toggles and is handed to InitResource, and
        // ScrollRect's content is pointed at Content.
        dot.group = Make<ToggleGroup>(hello, "Toggles");
        Set(pager.GetComponent<InitResource>(), "prefabToggle", dot);
        Set(pager.GetComponent<ScrollRect>(), "content", pager.transform.Find("Content"));

        RegisterManager login = Make<RegisterManager>(canvas, "Panel_Login");
        Hidden(login.gameObject);
        // These paths only place objects at their nested spots; Wire later finds them by name for
        // fields of the same name and adds each field's component.
        foreach (string path in new[] {
            "Panel_Tel/InputField_Tel", "Panel_Tel/Btn_Tel_Next", "Panel_Tel/TelError",
            "Panel_PassWord/InputField_PassWord", "Panel_PassWord/Btn_PassWord_Login", "Panel_PassWord/Btn_ForgetPassWord", "Panel_PassWord/PassWordError",
            "Panel_Register/InputField_Register_Verify", "Panel_Register/InputField_Register_PassWord", "Panel_Register/Btn_Register_GetVerify", "Panel_Register/Btn_Register", "Panel_Register/Btn_Register_Skip",
            "Panel_Verify/InputField_Verify_Tel", "Panel_Verify/InputField_Verify_Verify", "Panel_Verify/Btn_Verify_GetVerify", "Panel_Verify/Btn_Verify_Next",
            "Panel_ResetPassWord/InputField_SetnNew", "Panel_ResetPassWord/InputField_EnsurePassWord", "Panel_ResetPassWord/Btn_ResetPassWord_OK" })
            Make(login.transform, path);

        HomePageManager home = Make<HomePageManager>(canvas, "Panel_HomePage");
        Hidden(home.gameObject);
        // panel_Exit is hidden, and its Btn_Sure and Btn_Cancel are made inside it by the loop
        // below.
        Hidden(Make(home.transform, "panel_Exit"));
        foreach (string b in new[] { "Btn_DemoClass", "Btn_Setting", "Btn_AboutMe", "Btn_LikePlay", "Btn_SNS", "Btn_MusicClass", "Btn_NewSongs", "Btn_HotSongs", "Btn_Exit", "panel_Exit/Btn_Sure", "panel_Exit/Btn_Cancel" })
            Make(home.transform, b, typeof(Button));
        // These panels are made hidden, straight under the canvas; the SNS page is named with a
        // hyphen, Panel-Message.
        foreach (string p in new[] { "Panel_DemoClass", "Panel_Setting", "Panel_AboutMe", "Panel_LikePlay", "Panel-Message", "Panel_MusicClass", "Panel_NewSongs", "Panel_HotSongs", "Panel_TheoryQuiz" })
            Hidden(Make(canvas, p));

        // The links between panels are set by hand so Wire, which skips non-null fields, leaves
        // them as they are.
        Set(pager.GetComponent<HelloPage>(), "Panel_Login", login.gameObject);
        Set(login, "Panel_Hello", hello);
        Set(login, "Panel_Login", login.transform);
        Set(login, "Panel_HomePage", home.transform);
        Set(login, "Panel_Setting", canvas.Find("Panel_Setting"));
        // Maps each page to its field: "Setting" sets panel_Setting to Panel_Setting, while "SNS"
        // sets panel_SNS to Panel-Message.
        foreach (string p in new[] { "DemoClass", "Setting", "AboutMe", "LikePlay", "SNS", "MusicClass", "NewSongs", "HotSongs" })
            Set(home, "panel_" + p, canvas.Find(p == "SNS" ? "Panel-Message" : "Panel_" + p));
        Set(home, "panel_HomePage", home.transform);
        Set(home, "panel_Login", login.transform);
        Hidden(Make(canvas, "Loading"));
        Set(camera.GetComponent<Manager>(), "Loading", canvas.Find("Loading").gameObject);
    }
}
