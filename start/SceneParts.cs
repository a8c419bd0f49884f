// The scene (see Scene.cs): the small parts — spinners, the advert carousel, the scroll flow, the
// bar that fills, the star, the fading tip, the bar editor, the sheet area — and the helpers and
// the developer test panel, on their own canvas (Canvas_Parts).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Wires small parts into objects that the other builders put under the canvas, so it has to
    /// run after them. These include Panel_LikePlay, Panel_Hello/Scroll, the music-class loading
    /// panel, Panel_Teacher, Panel_PlayVideo and the flash prefabs. Where the code reads gameObject
    /// from a missing one, it throws.
    /// </summary>
    static void BuildParts(Transform canvas)
    {
        // 加载中的转圈
        Make(canvas, "Loading", typeof(Loading));
        Make(canvas, "Loading/loading", typeof(Image));
        // Adds UILoading to the music class's existing loading panel, reached by its full path.
        Make(canvas, "Panel_MusicClass/Panel_MusHomePage/Panel_Loading", typeof(UILoading));
        // 好玩页的广告轮播：每 3 秒翻一页，点亮对应的小点
        Transform like = canvas.Find("Panel_LikePlay");
        RectControl ads = like.gameObject.AddComponent<RectControl>();
        Transform rects = Make(like, "Rects").transform;
        // The three ads are placed 600 units apart: AdImage01 at x 0, AdImage02 at 600 and
        // AdImage03 at 1200.
        for (int i = 1; i <= 3; i++) Make(rects, "AdImage0" + i, typeof(Image)).transform.localPosition = new Vector3(600 * (i - 1), 0, 0);
        ToggleGroup dots = Make<ToggleGroup>(like, "Dots");
        Toggle[] toggles = new Toggle[3];
        // There is one dot toggle per ad, TImage01 to TImage03, all in one group and handed over
        // in ad order.
        for (int i = 0; i < 3; i++) { toggles[i] = Make<Toggle>(dots.transform, "TImage0" + (i + 1)); toggles[i].group = dots; }
        Set(ads, "toggles", toggles);
        Set(ads, "Rects", rects);
        canvas.Find("Panel_Hello/Scroll").gameObject.AddComponent<PageManager>();

        // A null parent puts Canvas_Parts at the root of the scene, apart from the main canvas.
        Transform parts = Make(null, "Canvas_Parts").transform;
        UI_Control_ScrollFlow flow = Make<UI_Control_ScrollFlow>(parts, "ScrollFlow");
        for (int i = 0; i < 4; i++) Make(flow.transform, "Item" + i, typeof(Image), typeof(UI_Control_ScrollFlow_Item));
        flow.gameObject.AddComponent<testrefsh>();
        Refeash bar = Make<Refeash>(parts, "Refeash");
        // The bar starts with img_2 empty and img_1 full.
        Make<Image>(bar.transform, "img_2").fillAmount = 0;
        Make<Image>(bar.transform, "img_1").fillAmount = 1;
        StarBlink star = Make<StarBlink>(parts, "StarBlink");
        // StarBlink starts showing Wait, with Play hidden.
        Hidden(Make(star.transform, "Play"));
        Make(star.transform, "Wait");
        Hidden(Make(parts, "Tips", typeof(Tips)));
        Make(parts, "Tips/Label", typeof(Text)).GetComponent<Text>().text = "已保存";
        RectDetail rect = Make<RectDetail>(parts, "RectDetail");
        Set(rect, "RectName", "bar0");
        DrawItem draw = Make<DrawItem>(parts, "DrawItem");
        Transform area = Make(draw.transform, "playingBGParent/layoutObject").transform;
        // Four rows sit 200 units apart from top to bottom, at y 250, 50, -150 and -350.
        for (int i = 0; i < 4; i++) Make(area, "Row" + i, typeof(Image)).transform.localPosition = new Vector3(0, 250 - 200 * i, 0);
        Make(draw.transform, "bar", typeof(Scrollbar));
        GameObject helpers = Make(parts, "Helpers", typeof(WriteTxt), typeof(WWWLoad), typeof(LoadIma), typeof(InitVedioItem), typeof(InitItem), typeof(TimerManager), typeof(Aries_Test));
        Make(helpers.transform, "ima", typeof(Image));

        // 开发者测试面板：按钮各做一件事
        SendMegText test = Make<SendMegText>(parts, "Panel_Test");
        // Sixteen buttons are made: Btn_2 to Btn_12 and five named ones.
        foreach (string b in new[] { "Btn_2", "Btn_3", "Btn_4", "Btn_5", "Btn_6", "Btn_7", "Btn_8", "Btn_9", "Btn_10", "Btn_11", "Btn_12", "Btn_FindFreeLesson", "Btn_FindLesson", "Btn_FindHomewok", "Btn_GetCouseID", "Btn_Midi" })
            Make(test.transform, b, typeof(Button));
        Set(test, "Panel_Teacher", canvas.Find("Panel_Teacher"));
        Set(test, "Panel_PlayVideo", canvas.Find("Panel_PlayVideo"));
        // Each flash prefab must exist under Prefabs, or reading gameObject throws.
        foreach (string f in new[] { "B3_Flash", "C3_Flash", "C2_Flash" }) Set(test, f, canvas.Find("Prefabs/" + f).gameObject);
    }
}

public static partial class Scene
{
    /// <summary>The Wi-Fi piano page (its own canvas): find, the list of pianos, link, the keyboard.</summary>
    static void BuildWifi(Transform canvas)
    {
        // The Wi-Fi page is its own root object. The canvas parameter is used only for the panels
        // handed to the TCP client.
        Transform wifi = Make(null, "Canvas_Wifi").transform;
        FindAndLink_UIController ui = Make<FindAndLink_UIController>(wifi, "Panel_Find");
        ui.gameObject.AddComponent<FindAndLink>();
        ui.gameObject.AddComponent<PianoWifiLink>();
        Set(ui, "log", Make<Text>(wifi, "Log"));
        foreach (string b in new[] { "Btn_Find", "Btn_Clear" }) Make(ui.transform, b, typeof(Button));
        // The piano row template's path also makes Content, which the Find below returns.
        GameObject item = Template(ui.transform, "Content/prefab", typeof(InInterPianoItem));
        Make(item.transform, "text_Name", typeof(Text));
        Make(item.transform, "Btn_Link", typeof(Button));
        Set(ui, "prefab", item);
        Set(ui, "Content", ui.transform.Find("Content"));
        // 琴键按名字 "Key (n)" 对应 PianoWifiLink.keys[n]
        for (int n = 1; n <= 88; n++)
        {
            KeyBord_Sprite key = Make<KeyBord_Sprite>(wifi, "Keyboard/Key (" + n + ")");
            Set(key, "MyKeyBoard", key.gameObject.AddComponent<Image>());
            // The 88 keys run A, A sharp, B, C and onward, so (n + 8) % 12 is 0 on each C, first
            // at key 4. The values 1, 3, 6, 8 and 10 are the sharps. For example, key 2 gives 10
            // and is black, and key 4 gives 0 and is white.
            int octave = (n + 8) % 12;
            Set(key, "keyBoard", octave == 1 || octave == 3 || octave == 6 || octave == 8 || octave == 10 ? KeyBord_Sprite.KeyBoard.BLACK : KeyBord_Sprite.KeyBoard.WHITE);
            foreach (string s in new[] { "whiteUP", "whiteDOWN", "blackUP", "blackDOWN" }) Set(key, s, new Sprite { name = s });
        }

        // 与教师端的 TCP 连接，Client 每帧读取收到的消息
        Client client = camera.AddComponent<Client>();
        camera.AddComponent<Link>();
        // Each of the five panels is looked up on the canvas, and a missing one is passed as null.
        foreach (string p in new[] { "Panel_InClass", "Panel_Teacher", "Panel_PlayVideo", "Panel_PlaySong", "Panel_Screen" }) Set(client, p, canvas.Find(p));
    }
}
