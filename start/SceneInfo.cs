// The scene (see Scene.cs): the home page's screens — demo classes, about me, messages, grades,
// settings with the course download.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>A hidden template a list copies (Instantiate), at the index the code skips.</summary>
    static GameObject Template(Transform parent, string name, params Type[] components) { return Hidden(Make(parent, name, components)); }

    /// <summary>A toggle that shows its panel while it is on (its listener in the scene).</summary>
    static Toggle Shows(Component parent, string toggle, Transform panel, ToggleGroup group)
    {
        // The toggle is made under the given component's object and joined to the group, so
        // turning one toggle of a group on switches the others off.
        Toggle t = Make<Toggle>(parent.transform, toggle);
        t.group = group;
        // The listener passes the toggle's new value straight to SetActive, so the panel is shown
        // exactly while its toggle is on, including when the group turns the toggle off.
        t.onValueChanged.AddListener(panel.gameObject.SetActive);
        // Adding the listener does not fire it, so the panel is matched once to the toggle's
        // current state. Later isOn = true assignments then go through the listener.
        panel.gameObject.SetActive(t.isOn);
        return t;
    }

    /// <summary>
    /// Builds the demo-class, about-me, message and settings screens. Panel_HomePage must already
    /// be under the canvas, because it is looked up here and handed to each screen as its home
    /// page.
    /// </summary>
    static void BuildInfo(Transform canvas)
    {
        Transform home = canvas.Find("Panel_HomePage");

        // 示范课
        DemoClassManager demo = Make<DemoClassManager>(canvas, "Panel_DemoClass");
        // The manager is handed its own panel as well as the home page.
        Set(demo, "panel_DemoClass", demo.transform);
        Set(demo, "panel_HomePage", home);
        Transform select = Make(demo.transform, "panel_Select").transform;
        // Four level areas are made, Content_Level1 to Content_Level4.
        for (int i = 1; i <= 4; i++) Make(select, "Content_Level" + i);
        Make(demo.transform, "Btn_Back", typeof(Button));
        // Hidden item template for the demo-class list, with a picture child.
        GameObject demoItem = Template(demo.transform, "prefab", typeof(Button), typeof(DemoClassItem));
        Make(demoItem.transform, "image_Pic", typeof(Image));
        // The player panel starts hidden, and its sound slider is hidden inside it as well.
        Transform play = Hidden(Make(demo.transform, "panel_PlayDemo")).transform;
        Make(play, "playImage", typeof(RawImage), typeof(MediaPlayerCtrl));
        Make(play, "Btn_PlayBack", typeof(Button));
        Make(play, "Btn_Sound", typeof(Button));
        Make(play, "Btn_TeacherInfo", typeof(Button));
        foreach (string t in new[] { "Text_PlayDemoName", "Text_Knowledge", "TeacherName" }) Make(play, t, typeof(Text));
        Make(play, "Image_Teacher", typeof(Image));
        Hidden(Make(play, "slider_Sound", typeof(Slider)));
        TeacherInfoPanel teacher = Make<TeacherInfoPanel>(demo.transform, "teacherInfoPanel");
        Hidden(teacher.gameObject);
        Template(teacher.transform, "VideoItem", typeof(DemoClassItem));
        // The teacher info panel is opened and closed by the listeners set here, not by its own
        // component.
        play.Find("Btn_TeacherInfo").GetComponent<Button>().onClick.AddListener(() => teacher.gameObject.SetActive(true));
        Make<Button>(teacher.transform, "Btn_Close").onClick.AddListener(() => teacher.gameObject.SetActive(false));

        // 关于我
        AboutMeManager me = Make<AboutMeManager>(canvas, "Panel_AboutMe");
        Set(me, "panel_AboutMe", me.transform);
        Set(me, "panel_HomePage", home);
        Make(me.transform, "personMessage", typeof(UIPersonalMessage));
        // The three top tabs are children of Tabs, and each shows one of the like, mine and grade
        // panels; Tg_MyLike starts on.
        ToggleGroup tabs = Make<ToggleGroup>(me.transform, "Tabs");
        Transform like = Make(me.transform, "panel_Like").transform, mine = Make(me.transform, "panel_My").transform;
        Transform grade = Make(me.transform, "panel_Grade", typeof(ClassGradeManager)).transform;
        Shows(tabs, "Tg_MyLike", like, tabs).isOn = true;
        Shows(tabs, "Tg_MySong", mine, tabs);
        Shows(tabs, "Tg_MyGrade", grade, tabs);
        ToggleGroup likeTabs = Make<ToggleGroup>(like, "Tabs");
        // The like panel has its own tab group for songs and classes, with classes on at start.
        Transform song = Make(like, "panel_Song").transform, cls = Make(like, "panel_Class", typeof(PanelMe_Class)).transform;
        Shows(likeTabs, "Tg_Song", song, likeTabs);
        Shows(likeTabs, "Tg_Class", cls, likeTabs).isOn = true;
        Transform songs = Make(song, "SongListContent").transform;
        // The first row is the hidden template the list copies. The other three are visible rows
        // that show their names as text.
        foreach (string name in new[] { "template", "小星星", "欢乐颂", "两只老虎" }) LikedSong(songs, name);
        Transform classes = Make(cls, "DemoClassContent").transform;
        // The class row template under DemoClassContent has a select toggle, and it is handed to
        // PanelMe_Class together with its content.
        GameObject classItem = Template(classes, "ClassItem", typeof(DemoClassItem));
        Make(classItem.transform, "toggle_Select", typeof(Toggle));
        Set(cls.GetComponent<PanelMe_Class>(), "Panel_Class", classes);
        Set(cls.GetComponent<PanelMe_Class>(), "ClassItem", classItem);
        Make(like, "text_SongAmount01", typeof(Text));
        // The like editor buttons start hidden and are made by path inside their panel. The
        // my-songs panel below repeats this layout under panel_MyEditorBtns.
        Hidden(Make(like, "panel_LikeEdiorBtns"));
        Make(like, "Btn_Editor", typeof(Button));
        foreach (string b in new[] { "Btn_SelectAll", "Btn_Delete", "Btn_Cancel" }) Make(like, "panel_LikeEdiorBtns/" + b, typeof(Button));
        Transform mySongs = Make(mine, "MySongListContent").transform;
        foreach (string name in new[] { "template", "我的小星星", "我的欢乐颂" }) MySong(mySongs, name);
        Make(mine, "text_SongAmount02", typeof(Text));
        Make(mine, "Btn_Editor", typeof(Button));
        Hidden(Make(mine, "panel_MyEditorBtns"));
        foreach (string b in new[] { "Btn_SelectAll", "Btn_Delete", "Btn_Cancel" }) Make(mine, "panel_MyEditorBtns/" + b, typeof(Button));
        ToggleGroup gradeTabs = Make<ToggleGroup>(grade, "Tabs");
        // The grade panel switches between the classroom grades and the homework list, with
        // classroom shown first.
        Transform gradeContent = Make(grade, "MyGradeContent").transform, homework = Make(grade, "HomeworkContent").transform;
        Shows(gradeTabs, "Tg_Classroom", gradeContent, gradeTabs).isOn = true;
        Shows(gradeTabs, "Tg_Homework", homework, gradeTabs);
        // The grade row template has three stars, and it is handed to ClassGradeManager together
        // with its content.
        GameObject gradeItem = Template(gradeContent, "P_ClassGradeItem", typeof(UIClassGradeItem));
        for (int i = 0; i < 3; i++) Make(gradeItem.transform, "Panel_Star/Star" + i, typeof(Image));
        Set(grade.GetComponent<ClassGradeManager>(), "P_ClassGradeItem", gradeItem);
        Set(grade.GetComponent<ClassGradeManager>(), "GradeContent", gradeContent);
        Set(me, "SongListContent", songs);
        Set(me, "DemoClassContent", classes);
        Set(me, "MySongListContent", mySongs);
        Set(me, "MyGradeContent", gradeContent);
        Set(me, "HomeworkContent", homework);
        Set(me, "panel_LikeEdiorBtns", like.Find("panel_LikeEdiorBtns"));
        Set(me, "panel_MyEditorBtns", mine.Find("panel_MyEditorBtns"));
        Set(me, "panel_Song", song);
        Set(me, "panel_Class", cls);
        // The tab toggles are direct children of their Tabs objects, as Shows made them, so Find
        // reaches them by name.
        foreach (string t in new[] { "Tg_MyLike", "Tg_MySong", "Tg_MyGrade" }) Set(me, t, tabs.transform.Find(t).GetComponent<Toggle>());
        // Every toggle under the about-me panel at this point refreshes the song count and resets
        // the scroll when it turns on. That includes hidden ones, the tabs and the rows' select
        // toggles alike. Turning a toggle off does nothing. Tg_Level is made after this line, so
        // it gets no such listener.
        foreach (Toggle t in me.GetComponentsInChildren<Toggle>(true)) t.onValueChanged.AddListener(on => { if (on) { me.updateSongAmount(); me.resetScroll(); } });
        foreach (string t in new[] { "Tg_Song", "Tg_Class" }) Set(me, t, likeTabs.transform.Find(t).GetComponent<Toggle>());
        foreach (string t in new[] { "Tg_Classroom", "Tg_Homework" }) Set(me, t, gradeTabs.transform.Find(t).GetComponent<Toggle>());
        Set(me, "text_SongAmount01", like.Find("text_SongAmount01").GetComponent<Text>());
        Set(me, "text_SongAmount02", mine.Find("text_SongAmount02").GetComponent<Text>());
        // Tg_Level is a hidden toggle, made only to be handed to the manager.
        Set(me, "Tg_Level", Hidden(Make(me.transform, "Tg_Level", typeof(Toggle))).GetComponent<Toggle>());
        // The password screen is hidden and linked both ways with the about-me panel.
        ChangePWDManager pwd = Make<ChangePWDManager>(canvas, "Panel_ChangePWD");
        Hidden(pwd.gameObject);
        Make(pwd.transform, "Btn_Back", typeof(Button));
        Set(pwd, "panel_ChangePWD", pwd.transform);
        Set(pwd, "panel_AboutMe", me.transform);
        Set(me, "panel_ChangePWD", pwd.transform);
        Make(me.transform, "Btn_ChangePWD", typeof(Button));
        Make(me.transform, "Btn_Back", typeof(Button));

        // 消息
        GameObject message = Make(canvas, "Panel-Message", typeof(MessageManager), typeof(PanelMessage));
        // The all-messages view shows by default, while the classified view with its four panels
        // starts hidden.
        Transform all = Make(message.transform, "AllMessage").transform;
        foreach (string p in new[] { "Panel_Share", "Panel_Comment", "Panel_Praise", "Panel_SystemMessage" }) Make(message.transform, "Classified/" + p);
        Hidden(Make(message.transform, "Classified"));
        // The system and ordinary message rows are hidden templates.
        GameObject sysItem = Template(message.transform, "SystemMessageItem", typeof(SystemMessageItem));
        Make(sysItem.transform, "Img", typeof(Image));
        Template(message.transform, "MessageItem", typeof(MessageItem));
        Hidden(Make(message.transform, "Panel-Reply"));
        Set(message.GetComponent<PanelMessage>(), "Panel_All", all);
        foreach (string b in new[] { "Btn_Classify", "Btn_All", "Btn_Back" }) Make(message.transform, b, typeof(Button));
        Transform classified = message.transform.Find("Classified");
        // The two buttons swap the views, so after any click only one of the all and classified
        // views is active.
        message.transform.Find("Btn_Classify").GetComponent<Button>().onClick.AddListener(() => { classified.gameObject.SetActive(true); all.gameObject.SetActive(false); });
        message.transform.Find("Btn_All").GetComponent<Button>().onClick.AddListener(() => { classified.gameObject.SetActive(false); all.gameObject.SetActive(true); });

        // 设置：第 0 个子物体是标题，第 1 个是分页按钮（按钮下 0/1 是文字）
        GameObject setting = Make(canvas, "Panel_Setting", typeof(UISetting), typeof(SettingManager));
        // Title and then Toggles are made first, so they become children 0 and 1 as the comment
        // above expects.
        Make(setting.transform, "Title", typeof(Text)).GetComponent<Text>().text = "设置";
        ToggleGroup pages = Make<ToggleGroup>(setting.transform, "Toggles");
        // Each page is a panel shown by its own toggle. For Version, the panel is Panel_Version
        // and the toggle is Tg_Version, with the label text Version.
        foreach (string p in new[] { "Version", "Link", "FeedBack", "DownLoad" })
        {
            Transform panel = Make(setting.transform, "Panel_" + p).transform;
            Toggle tg = Shows(pages.transform, "Tg_" + p, panel, pages);
            Make(tg.transform, "Background/Checkmark", typeof(Image));
            Make(tg.transform, "Background/Label", typeof(Text)).GetComponent<Text>().text = p;
            // The lambda calls ChangeFontColor with the toggle of its own pass on every change,
            // whether on or off.
            Toggle captured = tg;
            tg.onValueChanged.AddListener(on => setting.GetComponent<UISetting>().ChangeFontColor(captured));
        }
        // The loop already made these pages, and these calls add components and buttons to the
        // same named objects.
        Make(setting.transform, "Panel_Version", typeof(UpdateVersion));
        Make(setting.transform, "Panel_Version/Btn_Update", typeof(Button));
        Make(setting.transform, "Panel_Link", typeof(UIPanelLink));
        Make(setting.transform, "Panel_Link/Btn_Refresh", typeof(Button));
        FeedBackManager feedback = Make<FeedBackManager>(setting.transform, "Panel_FeedBack");
        InputField input = Make<InputField>(feedback.transform, "Inp_Text");
        input.textComponent = Make<Text>(input.transform, "Text");
        // Feedback is capped at 400 characters, and the manager is handed the input's Text.
        input.characterLimit = 400;
        Set(feedback, "Text", input.textComponent);
        Hidden(Make(feedback.transform, "Panel_Tips"));
        Make(feedback.transform, "Btn_Submit", typeof(Button));
        // BuildDownload fills in the download page and makes the Content looked up below, so that
        // lookup has to come after this call.
        BuildDownload(setting.transform.Find("Panel_DownLoad"));
        // The tips popup starts hidden.
        TipsManager tips = Make<TipsManager>(setting.transform, "Panel_Tips");
        Hidden(tips.gameObject);
        Make(tips.transform, "Btn_Close", typeof(Button));
        Make(tips.transform, "Btn_Exit", typeof(Button));
        Make(setting.transform, "Btn_Back", typeof(Button));
        Transform content = setting.transform.Find("Panel_DownLoad/Content");
        // The three targets share the download page, the home page and the content. TipsManager
        // takes the page as Panel_Download and is handed the settings panel. The other two take it
        // as Panel_DownLoad and are handed the tips popup.
        foreach (object target in new object[] { setting.GetComponent<UISetting>(), setting.GetComponent<SettingManager>(), tips })
        {
            Set(target, target is TipsManager ? "Panel_Download" : "Panel_DownLoad", setting.transform.Find("Panel_DownLoad"));
            Set(target, "Panel_HomePage", home);
            Set(target, "Content", content);
            if (target is TipsManager) Set(target, "Panel_Setting", setting.transform);
            else Set(target, "Panel_Tips", tips.transform);
        }
        // Settings is hidden only after all its parts are wired.
        Hidden(setting);
    }

    /// <summary>
    /// Adds one liked-song row whose text is its name. A row named template is switched off so it
    /// serves as the copy source.
    /// </summary>
    static void LikedSong(Transform content, string name)
    {
        GameObject item = Make(content, name, typeof(SongItem));
        if (name == "template") item.SetActive(false);
        Make<Text>(item.transform, "text_Name").text = name;
        Make(item.transform, "toggle_Select", typeof(Toggle));
    }

    /// <summary>
    /// Works like a liked-song row, but with MySongItem, and the select toggle sits one level down
    /// under panel_Toggle.
    /// </summary>
    static void MySong(Transform content, string name)
    {
        GameObject item = Make(content, name, typeof(MySongItem));
        if (name == "template") item.SetActive(false);
        Make<Text>(item.transform, "text_Name").text = name;
        Make(item.transform, "panel_Toggle/toggle_Select", typeof(Toggle));
    }

    /// <summary>课程下载：每课一个 CourseItem，第 0 个子物体下是左右箭头，下载按钮上是 DownLoadManager</summary>
    static void BuildDownload(Transform panel)
    {
        // The manager sits on the download page itself and is given the course template below.
        CourseDownloadManager download = panel.gameObject.AddComponent<CourseDownloadManager>();
        Transform content = Make(panel, "Content").transform;
        // The course row template has Arrows with Left and Right as its first child, download,
        // delete and stop buttons, and a Content_Module list with a Title.
        GameObject item = Template(content, "_CourseItem", typeof(CourseItem));
        Make(item.transform, "Arrows/Left");
        Make(item.transform, "Arrows/Right");
        Make(item.transform, "Btn_Download", typeof(Button), typeof(DownLoadManager));
        Make(item.transform, "Btn_Download/Tx_DownTips", typeof(Text));
        Make(item.transform, "Btn_Del", typeof(Button));
        Make(item.transform, "Btn_Stop", typeof(Button));
        Transform modules = Make(item.transform, "Content_Module").transform;
        Make(modules, "Title");
        // The lesson module template is a hidden child of the course row, and the row keeps it as
        // LessonModule.
        GameObject module = Template(item.transform, "LessonModule", typeof(UILessonModule));
        Set(item.GetComponent<CourseItem>(), "LessonModule", module);
        Set(download, "_CourseItem", item);
        Hidden(Make(panel, "Panel_Loading"));
    }
}
