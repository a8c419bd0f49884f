// The scene (see Scene.cs): the music class — the grade's lessons as tabs, each lesson's homework
// (theory questions, rhythm and music played on the piano), the evaluation and score panels.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Builds the music-class screen under the canvas in a fixed order: the panels come first, then
    /// the Set calls that hand each panel to the components that need it. Any object must exist
    /// before the Set or Find that names it. The root is hidden only at the very end.
    /// </summary>
    static void BuildHomework(Transform canvas)
    {
        // The root carries ClassMusicManager. Its hidden home page also carries the three
        // components that the rhythm and music passes below wire up.
        Transform outer = Make(canvas, "Panel_MusicClass", typeof(ClassMusicManager)).transform;
        GameObject home = Hidden(Make(outer, "Panel_MusHomePage", typeof(UIHomePage), typeof(HomeworkManager), typeof(MusicClassManager)));
        Set(outer.GetComponent<ClassMusicManager>(), "MusHomePage", home.transform);
        Transform tabs = Make(home.transform, "Tg_Group", typeof(ScrollRect)).transform;
        // The lesson tab starts hidden as a template. Its path also puts a Tg_Content between
        // Tg_Group and the tab, and the Find below relies on that, since nothing else here makes
        // Tg_Content.
        GameObject tab = Template(tabs, "Tg_Content/Tg_Lesson", typeof(Image), typeof(LayoutElement), typeof(Tg_LessonItem));
        Make(tab.transform, "Text", typeof(Text));
        // Every copy of the tab asks the layout for 120 units of width.
        tab.GetComponent<LayoutElement>().preferredWidth = 120;
        Transform content = tabs.Find("Tg_Content");
        Set(home.GetComponent<UIHomePage>(), "Tg_Lesson", tab);
        Set(home.GetComponent<UIHomePage>(), "Panel_MusicClass", outer);
        Set(tab.GetComponent<Tg_LessonItem>(), "Content", content);
        Transform homework = Make(home.transform, "Panel_Homework").transform;
        // Each of the three homework parts is a hidden button with stars Star0 to Star2 and a lock
        // panel.
        foreach (string hw in new[] { "Hw_MusicTheory", "Hw_Rhythm", "Hw_Music" })
        {
            GameObject part = Hidden(Make(homework, hw, typeof(Button), typeof(UIMusicClassShowStar)));
            for (int i = 0; i < 3; i++) Make(part.transform, "Panel_Star/Star" + i, typeof(Image));
            Make(part.transform, "Panel_Lock");
        }
        Make(homework, "Bg");
        Hidden(Make(home.transform, "Panel_NoHomework"));
        Make(home.transform, "Tips", typeof(Text));
        Hidden(Make(home.transform, "Panel_Loading"));
        Make(home.transform, "Btn_Back", typeof(Button));
        // The Hw_ parts sit under Panel_Homework, one level deeper than Find on the home page
        // reaches, so these names go through FindBelow. Tips and Panel_Loading below are direct
        // children, so they use Find.
        foreach (string f in new[] { "Panel_Homework", "Panel_NoHomework", "Hw_MusicTheory", "Hw_Rhythm", "Hw_Music" })
            Set(tab.GetComponent<Tg_LessonItem>(), f, FindBelow(home.transform, f));
        Set(tab.GetComponent<Tg_LessonItem>(), "Tips", home.transform.Find("Tips").GetComponent<Text>());
        Set(tab.GetComponent<Tg_LessonItem>(), "Panel_Loading", home.transform.Find("Panel_Loading").gameObject);

        // 乐理题：题目、文字或图片选项（第 0 个子物体是标题）、解析
        MusicTheoryManager theory = Make<MusicTheoryManager>(outer, "Panel_MusicTheory");
        Hidden(theory.gameObject);
        RefeashUIQuestion question = Make<RefeashUIQuestion>(theory.transform, "Panel_Question");
        Make(question.transform, "Text_QuestionContent/Text", typeof(Text));
        Make(question.transform, "Sound", typeof(AudioSource));
        foreach (string p in new[] { "Panel_Answer_Text", "Panel_Answer_Img" }) Make(question.transform, p + "/Title", typeof(Text));
        // The text and image option templates sit beside the two answer panels, not inside them.
        GameObject text = Template(question.transform, "Answer_Text", typeof(Button), typeof(UIAnswer_Text));
        Make(text.transform, "Option", typeof(Text));
        Make(text.transform, "Answer", typeof(Text));
        GameObject image = Template(question.transform, "Answer_Img", typeof(Button), typeof(UIAnswer_Img));
        Make(image.transform, "Option", typeof(Text));
        Make(image.transform, "Answer/Picture", typeof(Image));
        // Both answer panels exist only because the Title paths above created them, so this lookup
        // must come after those calls.
        Set(theory, "AnswerPanel_Text", question.transform.Find("Panel_Answer_Text"));
        Set(theory, "AnswerPanel_Img", question.transform.Find("Panel_Answer_Img"));
        Make(theory.transform, "Btn_Next/Text", typeof(Text));
        Make(theory.transform, "AnswerEx", typeof(UIAnswerEx));
        Make(theory.transform, "Btn_Back", typeof(Button));
        Hidden(Make(theory.transform, "Panel_Loading"));

        // 节奏和演奏：示范视频与完整演示视频、跟弹、评价、得分与完成
        GameObject video = Hidden(Make(outer, "Panel_PlayVideo_Music", typeof(MusicVideoManager)));
        // The sheet video object carries both the player and the VideoPlay that drives it, and
        // VideoPlay is handed the MediaPlayerCtrl on that same object.
        GameObject sheet = Make(video.transform, "Panel_Play_Sheet", typeof(RawImage), typeof(MediaPlayerCtrl), typeof(VideoPlay));
        Set(sheet.GetComponent<VideoPlay>(), "mediaPlayerCtrl", sheet.GetComponent<MediaPlayerCtrl>());
        Make(video.transform, "Img_SheetMusic", typeof(Image));
        Make(video.transform, "Btn_Next", typeof(Button));
        GameObject song = Hidden(Make(outer, "Panel_PlaySong", typeof(Player), typeof(PlaySongManager)));
        Make(song.transform, "Signs/Reference");
        Hidden(Make(song.transform, "ShowLoG", typeof(Image)));
        Set(song.GetComponent<PlaySongManager>(), "Img_Reference", song.transform.Find("Signs/Reference").gameObject);
        // Img_Sign is looked up on the canvas, so it must already be there. If it is missing, Find
        // returns null and reading gameObject throws.
        Set(song.GetComponent<PlaySongManager>(), "Img_Sign", canvas.Find("Img_Sign").gameObject);
        // One evaluation panel serves theory, rhythm and music, and each of them is given it
        // below.
        UIPanelEvaluate evaluate = Make<UIPanelEvaluate>(outer, "Panel_Evaluate");
        Hidden(evaluate.gameObject);
        for (int i = 0; i < 3; i++) Make(evaluate.transform, "Panel_Star/Star" + i, typeof(Image));
        foreach (string b in new[] { "Btn_NextToHomePage", "Btn_Sure", "Btn_Close" }) Make(evaluate.transform, b, typeof(Button));
        Set(song.GetComponent<PlaySongManager>(), "panel_Evaluate", evaluate.gameObject);
        Set(theory, "Panel_Evaluate", evaluate.transform);
        Set(evaluate, "Panel_MusTheory", theory.transform);
        Set(evaluate, "Tg_Content", content);
        Set(evaluate, "Panel_PlayVideo_Music", video.transform);
        Set(video.GetComponent<MusicVideoManager>(), "Panel_PlaySong", song.transform);
        // Two passes, one per part. RhythmManager gives the name Rhythm, so the panels are
        // Panel_Rhythm and Panel_Score_Rhythm. MusicManager gives Music, so they are Panel_Music
        // and Panel_Score_Music.
        foreach (Type t in new[] { typeof(RhythmManager), typeof(MusicManager) })
        {
            string name = t == typeof(RhythmManager) ? "Rhythm" : "Music";
            Component part = Hidden(Make(outer, "Panel_" + name, t)).GetComponent(t);
            // Each part gets the home page as a GameObject under this field name as spelled, plus
            // the shared song, video and evaluation panels.
            Set(part, "Panel_MucHomePage", home);
            Set(part, "Panel_PlaySong", song.transform);
            Set(part, "Panel_PlayVideo", video.transform);
            Set(part, "Panel_Evaluate", evaluate.transform);
            Hidden(Make(part.transform, "Panel_Exit"));
            Make(part.transform, "Btn_Back", typeof(Button));
            foreach (string b in new[] { "Btn_Sure", "Btn_Close" }) Make(part.transform, "Panel_Exit/" + b, typeof(Button));
            // Only the rhythm part gets a keyboard panel.
            if (t == typeof(RhythmManager)) Make(part.transform, "Panel_Keyboard");
            // the score lies in the part's panel (the finish popup hides both); ClickToSure shows it and hides the video
            UIPanelScore_HwMusic score = Make<UIPanelScore_HwMusic>(part.transform, "Panel_Score_" + name);
            for (int i = 0; i < 3; i++) Make(score.transform, "Panel_Star/Star" + i, typeof(Image));
            Make(score.transform, "Btn_Replay", typeof(Button), typeof(MIDIRePlay));
            Make(score.transform, "Btn_ListenMus", typeof(Button), typeof(AudioSource));
            Make(score.transform, "Btn_Return", typeof(Button));
            Make(score.transform, "Btn_Finish", typeof(Button));
            // The finish popup is a hidden child of the score panel, with its own three stars and
            // two buttons.
            UIPanelFinish_HwMusic finish = Make<UIPanelFinish_HwMusic>(score.transform, "Panel_Finish");
            Hidden(finish.gameObject);
            for (int i = 0; i < 3; i++) Make(finish.transform, "Panel_Star/Star" + i, typeof(Image));
            foreach (string b in new[] { "Btn_Finish", "Btn_Close" }) Make(finish.transform, b, typeof(Button));
            Set(finish, "Tg_Content", content);
            Set(score, "Panel_PlaySong", song.transform);
            Set(score, "Panel_PlayVideo", video.transform);
            // The evaluation panel, the theory panel and the home-page managers each get both
            // parts under per-name fields. After the loop they hold both Panel_Rhythm and
            // Panel_Music.
            Set(evaluate, "Panel_" + name, part.transform);
            Set(evaluate, "Panel_Score_" + name, score.transform);
            Set(theory, "Panel_" + name, part.transform);
            // The video manager gets a different field on each pass. On Music it receives the
            // music part as Panel_Music; on Rhythm it receives the sheet video as
            // Panel_Play_Sheet.
            Set(video.GetComponent<MusicVideoManager>(), name == "Music" ? "Panel_Music" : "Panel_Play_Sheet", name == "Music" ? part.transform : sheet.transform);
            Set(home.GetComponent<HomeworkManager>(), "Panel_" + name, part.transform);
            Set(home.GetComponent<MusicClassManager>(), name == "Music" ? "Panel_Music" : "Panel_Rhythm", part.transform);
        }
        Set(video.GetComponent<MusicVideoManager>(), "Panel_Play_Sheet", sheet.transform);
        // Both home-page managers receive the same home page, theory panel and loading object.
        foreach (Component c in new Component[] { home.GetComponent<HomeworkManager>(), home.GetComponent<MusicClassManager>() })
        {
            Set(c, "Panel_MusHomePage", home.transform);
            Set(c, "Panel_MusicTheory", theory.transform);
            Set(c, "Panel_Loading", home.transform.Find("Panel_Loading").gameObject);
        }
        Set(home.GetComponent<HomeworkManager>(), "Panel_HomePage", outer);
        // The evaluation panel shares the home page's loading panel, passed as a Transform, while
        // the theory panel gets its own loading object.
        Set(evaluate, "Panel_Loading", home.transform.Find("Panel_Loading"));
        Set(theory, "Panel_Loading", theory.transform.Find("Panel_Loading").gameObject);
        // Hiding the root last keeps the whole music class off at start, while the inner panels
        // keep the hidden state each was given.
        Hidden(outer.gameObject);
    }
}
