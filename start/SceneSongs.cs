// The scene (see Scene.cs): the song browser and its pages, the practice screen a song opens, the
// bundled theory quiz and the video controls.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A listener the scene puts on a press (Unity's EventTrigger): it runs after the toggle has changed.</summary>
public class PointerClick : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public Action onClick;
    /// <summary>
    /// A press with no handler set does nothing.
    /// </summary>
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) { if (onClick != null) onClick(); }
}

public static partial class Scene
{
    /// <summary>The song row prefab (active, under the hidden Prefabs: its copies are shown as they are made).</summary>
    static GameObject SongTemplate(Transform prefabs, GameObject playing)
    {
        // Assigning the tag throws unless songItem is defined among the project's tags.
        GameObject item = Make(prefabs, "SongItem", typeof(Button), typeof(songItem));
        item.tag = "songItem";
        foreach (string t in new[] { "songName", "authorName", "songLevel" }) Make(item.transform, t, typeof(Text));
        // Every row is handed the practice-screen prefab.
        Set(item.GetComponent<songItem>(), "Panel_Playing", playing);
        return item;
    }

    /// <summary>
    /// Builds the song browser, its more pages, the hot and new song screens and the theory quiz.
    /// BuildPlaying runs first because the song row needs the practice screen. The demo player and
    /// the music home page are found on the canvas, so the demo-class and music-class screens must
    /// be built before this.
    /// </summary>
    static void BuildSongs(Transform canvas)
    {
        Transform home = canvas.Find("Panel_HomePage");
        Transform prefabs = canvas.Find("Prefabs");
        GameObject playing = BuildPlaying(prefabs);
        GameObject song = SongTemplate(prefabs, playing);

        // The like-play screen carries the panel, the row manager and the search component on one
        // object.
        GameObject like = Make(canvas, "Panel_LikePlay", typeof(LikePlayPanel), typeof(SongItemManager), typeof(search));
        LikePlayPanel panel = like.GetComponent<LikePlayPanel>();
        Set(panel, "panel_HomePage", home);
        Set(panel, "panel_LikePlay", like.transform);
        ToggleGroup tabs = Make<ToggleGroup>(like.transform, "Tabs");
        Transform rows = Make(like.transform, "VerticalLayout").transform;
        // The four rows sit under one layout, which the boutique tab shows.
        foreach (string r in new[] { "Obj_rec", "Obj_new", "Obj_hot", "Obj_play" }) Make(rows, r);
        Shows(tabs, "boutique", rows, tabs);
        // Each category page gets its own tips manager, layout and tab. The tab name is the page
        // name with a lower-case first letter, and the last branch covers PlayVideo; for example,
        // ChildSong becomes childSong.
        foreach (string page in new[] { "WorldSong", "MusicMaster", "PopSong", "ChildSong", "PlayVideo" })
        {
            LikePlayTipsManager tips = Make<LikePlayTipsManager>(like.transform, page);
            // Every category's first page object is named WorldSong_Page1, whatever the category.
            Make(tips.transform, "VerticalLayout/WorldSong_Page1");
            Set(tips, "SongItem", song);
            string field = page == "WorldSong" ? "worldSong" : page == "MusicMaster" ? "musicMaster" : page == "PopSong" ? "popSong" : page == "ChildSong" ? "childSong" : "playVideo";
            Shows(tabs, field, tips.transform, tabs);
        }
        Set(panel, "SongItem", song);
        Set(like.GetComponent<SongItemManager>(), "SongItem", song);
        // The search field starts hidden.
        Hidden(Make(like.transform, "IF_Search", typeof(InputField)));
        foreach (string b in new[] { "Btn_Search", "Btn_recMore", "Btn_newMore", "Btn_hotMore", "Btn_playMore", "Btn_Back" }) Make(like.transform, b, typeof(Button));
        // Each more page is a hidden screen that points back to the like-play screen. For example,
        // rec gives Panel_recMore, which the like-play panel holds as panel_recMore.
        foreach (string more in new[] { "rec", "new", "hot", "play" })
        {
            GameObject page = Hidden(Make(canvas, "Panel_" + more + "More", typeof(UIPanelMore), typeof(SongItemManager)));
            Make(page.transform, "VerticalLayout");
            Set(page.GetComponent<UIPanelMore>(), "SongItem", song);
            Set(page.GetComponent<SongItemManager>(), "SongItem", song);
            Set(page.GetComponent<UIPanelMore>(), "panel_LikePlay", like.transform);
            Set(panel, "panel_" + more + "More", page.transform);
        }
        // The like-play screen is hidden only after everything inside it is made.
        Hidden(like);

        // HotSongs and NewSongs each get a screen, Panel_HotSongs or Panel_NewSongs. Each is
        // handed to its own manager as panel_HotSongs or panel_NewSongs, along with the home page
        // and a back button. Unlike the other screens, these are not hidden here.
        foreach (Type t in new[] { typeof(HotSongsManager), typeof(NewSongsManager) })
        {
            string name = t == typeof(HotSongsManager) ? "HotSongs" : "NewSongs";
            Component c = Make(canvas, "Panel_" + name, t).GetComponent(t);
            Set(c, "panel_HomePage", home);
            Set(c, "panel_" + name, c.transform);
            Make(c.transform, "Btn_Back", typeof(Button));
        }
        // SNSManager goes on an object named Panel-Message and is handed its own transform as
        // panel_SNS.
        SNSManager sns = Make<SNSManager>(canvas, "Panel-Message");
        Set(sns, "panel_HomePage", home);
        Set(sns, "panel_SNS", sns.transform);

        // 示范课的播放控制
        Transform play = canvas.Find("Panel_DemoClass/panel_PlayDemo");
        PanelVideoPlay controls = play.gameObject.AddComponent<PanelVideoPlay>();
        VideoControls(controls, play.Find("playImage").GetComponent<MediaPlayerCtrl>());

        // 乐理小测（随包的题库）：从音乐课首页进入
        Transform musicHome = canvas.Find("Panel_MusicClass/Panel_MusHomePage");
        // The quiz is hidden and is opened by a Btn_TheoryQuiz listener added to the music home
        // page.
        UIPanelMusicTheory quiz = Make<UIPanelMusicTheory>(canvas, "Panel_TheoryQuiz");
        Hidden(quiz.gameObject);
        Set(quiz, "Panel_MucHomePage", musicHome.gameObject);
        Make<Button>(musicHome, "Btn_TheoryQuiz").onClick.AddListener(() => quiz.gameObject.SetActive(true));
        Transform quizPlay = Make(quiz.transform, "Panel_Play", typeof(MediaPlay)).transform;
        MediaPlayerCtrl quizVideo = Make<MediaPlayerCtrl>(quizPlay, "playImage");
        // The RawImage sits on the video object and is handed to the quiz as playImage.
        quizVideo.gameObject.AddComponent<RawImage>();
        Set(quiz, "playImage", quizVideo.GetComponent<RawImage>());
        VideoControls(quizPlay.GetComponent<MediaPlay>(), quizVideo);
        Make(quizPlay, "panel_Detail");
        UIQuestionPanel questions = Make<UIQuestionPanel>(quiz.transform, "Panel_Question");
        Hidden(questions.gameObject);
        Make<Button>(quiz.transform, "Btn_Question").onClick.AddListener(() => questions.gameObject.SetActive(true));
        Make(questions.transform, "Btn_Next/Text", typeof(Text));
        // The question and explanation Texts each also get a Bg/Text child.
        foreach (string t in new[] { "questionText", "answerEx" }) Make(questions.transform, t + "/Bg/Text", typeof(Text));
        Make(questions.transform, "questionText", typeof(Text));
        Make(questions.transform, "answerEx", typeof(Text));
        // Four image slots are made, Img_0 to Img_3.
        for (int i = 0; i < 4; i++) Make(questions.transform, "ImagePanel/Img_" + i, typeof(Image));
        // Two answer panels of four options each. Presses in the first call ClickToToggle01, and
        // presses in the second call ClickToToggle02.
        Answers(questions, "AnswerPanel01", "01", questions.ClickToToggle01);
        Answers(questions, "AnswerPanel02", "02", questions.ClickToToggle02);
        // This evaluation panel shows five stars and is handed the practice-screen prefab.
        GameObject evaluate = Hidden(Make(questions.transform, "EvaluatePanel", typeof(UIEvaluate)));
        Set(evaluate.GetComponent<UIEvaluate>(), "Panel_Playing", playing);
        for (int i = 0; i < 5; i++) Make(evaluate.transform, "Panel_Star/Star" + i, typeof(Image));
        Make(evaluate.transform, "Btn_Next", typeof(Button));
        MissAnswerManager miss = Make<MissAnswerManager>(quiz.transform, "Panel_Miss");
        Hidden(miss.gameObject);
        Make<Button>(quiz.transform, "Btn_Misstake").onClick.AddListener(() => miss.gameObject.SetActive(true));
        // The missed-question row lives under Prefabs and is handed to the miss manager. Its
        // options get no press handler.
        GameObject missItem = Make(prefabs, "MissQuestionItem", typeof(UIMissQuestionItem));
        Set(miss, "MissQuestionItem", missItem);
        Make(missItem.transform, "questionText/Bg/Text", typeof(Text));
        Make(missItem.transform, "questionText", typeof(Text));
        Answers(missItem.GetComponent<UIMissQuestionItem>(), "AnswerPanel01", "01", null);
        Answers(missItem.GetComponent<UIMissQuestionItem>(), "AnswerPanel02", "02", null);
        Make(quiz.transform, "Btn_Back", typeof(Button));
    }

    /// <summary>Options A-D: a Text whose first child "Image" holds the label, and a "Toggle".</summary>
    static void Answers(Component owner, string panel, string suffix, Action onToggle)
    {
        // For each letter, an option Text is made at panel/letter and handed over as answer_ plus
        // the letter plus the suffix, so A in AnswerPanel02 becomes answer_A02.
        foreach (string letter in new[] { "A", "B", "C", "D" })
        {
            GameObject option = Make(owner.transform, panel + "/" + letter, typeof(Text));
            Make(option.transform, "Image/Text", typeof(Text));
            Toggle toggle = Make<Toggle>(option.transform, "Toggle");
            // A PointerClick is added only when a handler is given; null leaves the toggle without
            // one.
            if (onToggle != null) toggle.gameObject.AddComponent<PointerClick>().onClick = onToggle;
            Set(owner, "answer_" + letter + suffix, option.GetComponent<Text>());
        }
    }

    /// <summary>The controls under a video: time texts, the seek slider (ClickObject), volume, play.</summary>
    static void VideoControls(Component controls, MediaPlayerCtrl video)
    {
        // controls must be a PanelVideoPlay or a MediaPlay. The volume listener below calls
        // SetVolume on whichever it is, and only the demo player is handed slider_Sound.
        Set(controls, "mediaPlayer", video);
        Slider time = Make<Slider>(controls.transform, "slider_Time");
        // The time slider carries ClickObject for seeking.
        time.gameObject.AddComponent<ClickObject>();
        Slider volume = Hidden(Make(controls.transform, "slider_Volume", typeof(Slider))).GetComponent<Slider>();
        // Volume starts at full, and its slider starts hidden.
        volume.value = 1;
        foreach (string b in new[] { "btn_Play", "btn_Sound" }) Make(controls.transform, b, typeof(Button));
        PanelVideoPlay demo = controls as PanelVideoPlay;
        MediaPlay quiz = controls as MediaPlay;
        volume.onValueChanged.AddListener(v => { if (demo != null) demo.SetVolume(); else quiz.SetVolume(); });
        if (demo != null) Set(demo, "slider_Sound", volume);
    }

    /// <summary>The practice screen a song opens (a prefab the song item copies under the Canvas).</summary>
    static GameObject BuildPlaying(Transform prefabs)
    {
        // The practice screen lives under Prefabs and is returned hidden.
        GameObject playing = Make(prefabs, "Panel_Playing", typeof(UIPanelPlaying), typeof(Player));
        Hidden(Make(playing.transform, "ShowLoG", typeof(Image)));
        // The button's Text child is made by path before the Button component is added to the same
        // Btn_Start object.
        Make(playing.transform, "Panel_Start/Btn_Start/Text", typeof(Text));
        Make(playing.transform, "Panel_Start/Btn_Start", typeof(Button));
        Make(playing.transform, "Panel_Start/Tg_IsNode", typeof(Toggle));
        SettingUI setting = Make<SettingUI>(playing.transform, "settingUI");
        // The three hand toggles share one group, so at most one hand mode is on at a time.
        ToggleGroup hands = setting.gameObject.AddComponent<ToggleGroup>();
        foreach (string t in new[] { "Tg_lefthand", "Tg_bothhands", "Tg_righthand" }) Make<Toggle>(setting.transform, t).group = hands;
        foreach (string b in new[] { "Btn_Accompany", "Btn_WithScore", "Btn_WithOriginal", "Btn_WithLight" })
        {
            // Each setting button's label starts as 关 (off).
            Make(setting.transform, b + "/Text", typeof(Text)).GetComponent<Text>().text = "关";
            Make(setting.transform, b, typeof(Button));
        }
        Make(setting.transform, "Btn_Set", typeof(Button));
        Transform reply = Hidden(Make(playing.transform, "Panel_Reply")).transform;
        for (int i = 0; i < 5; i++) Make(reply, "Panel_Star/Star" + i, typeof(Image));
        Hidden(Make(playing.transform, "Panel_Rhythm"));
        GameObject evaluate = Hidden(Make(playing.transform, "Panel_Evaluate", typeof(UIEvaluate)));
        for (int i = 0; i < 5; i++) Make(evaluate.transform, "Panel_Star/Star" + i, typeof(Image));
        // The Sliders object under the evaluation panel carries a UIPanelEvaluate, which is handed
        // to UIPanelPlaying as PanelEvaluate.
        Set(playing.GetComponent<UIPanelPlaying>(), "PanelEvaluate", Make<UIPanelEvaluate>(evaluate.transform, "Sliders"));
        // The exit confirmation starts hidden, with its Sure and Cancel buttons made inside it.
        Hidden(Make(playing.transform, "Panel_Exit"));
        foreach (string b in new[] { "Btn_Sure", "Btn_Cancel" }) Make(playing.transform, "Panel_Exit/" + b, typeof(Button));
        Hidden(Make(playing.transform, "Panel_Share"));
        Make(playing.transform, "Btn_back", typeof(Button));
        return Hidden(playing);
    }
}
