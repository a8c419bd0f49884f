/*
 * Tests for stand-alone widgets on Canvas_Parts and for small helpers. They cover the scroll
 * flow's layout, the fill bar, fading tips, the sheet area, the bar editor, the carousel, and the
 * file, web and image helpers.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : AppTest
{
    const string K = "Canvas_Parts";

    [Fact]
    public void ScrollFlowLaysOutAndDragsItsItems()
    {
        Frames(0.1f);
        Transform item0 = Commands.Find(K + "/ScrollFlow/Item0").transform, item2 = Commands.Find(K + "/ScrollFlow/Item2").transform;
        // Unmoved, item 0 sits at the centre with full scale and item 2 sits 300 up at half scale.
        Assert.Equal(0, item0.localPosition.y);
        Assert.Equal(1, item0.localScale.x);
        Assert.Equal(300, item2.localPosition.y);
        Assert.Equal(0.5f, item2.localScale.x, 3);
        Do("drag " + K + "/ScrollFlow 0 150");
        // Scale falls by 0.5 every 300 units of distance: after a 150 drag item 0 is 150 away and
        // scales to 0.75.
        Assert.Equal(-150, item0.localPosition.y, 3);
        Assert.Equal(0.75f, item0.localScale.x, 3);
    }

    [Fact]
    public void BarFillsTipsFadeAndTheSheetAreaShowsItsRows()
    {
        Image filled = Commands.Find(K + "/Refeash/img_2").GetComponent<Image>();
        Frames(0.5f);
        // After half a second the bar has started filling but is not yet half full.
        Assert.InRange(filled.fillAmount, 0.01f, 0.5f);
        Commands.Find(K + "/Tips").SetActive(true);
        Frames(1.5f);
        // By 1.5 s the tip has begun to fade; by 3.5 s it is hidden.
        Assert.True(Commands.Find(K + "/Tips/Label").GetComponent<Text>().color.a < 1);
        Frames(2f);
        Assert.False(Shown(K + "/Tips"));
        DrawItem._instance.ShowSheetInArea();
        // The sheet area shows rows up to Row2 and hides Row3.
        Assert.True(Shown(K + "/DrawItem/playingBGParent/layoutObject/Row2"));
        Assert.False(Shown(K + "/DrawItem/playingBGParent/layoutObject/Row3"));
    }

    [Fact]
    public void BarEditorShowsTheValuesOfTheBarItMoves()
    {
        Do("click " + K + "/RectDetail");
        // Clicking a bar loads its values into the editor fields.
        Assert.Contains("inputField_Name [bar0]", Show(K + "/RectDetail"));
        // the bar follows the pointer from where it was pressed
        Vector3 start = Commands.Find(K + "/RectDetail").transform.localPosition;
        Do("drag " + K + "/RectDetail 40 30");
        // The fields show the new position: the start position plus the drag offset.
        Assert.Contains("inputField_PosX [" + (start.x + 40) + "]", Show(K + "/RectDetail"));
        Assert.Contains("inputField_PosY [" + (start.y + 30) + "]", Show(K + "/RectDetail"));
    }

    [Fact]
    public void CarouselMovesToTheNextPageEveryThreeSeconds()
    {
        GameObject like = Commands.Find("Canvas/Panel_LikePlay");
        like.SetActive(true);
        Frames(3.3f);
        // After 3.3 s the carousel has moved once: the second dot is on and the pages have shifted
        // left.
        Assert.True(Commands.Find("Canvas/Panel_LikePlay/Dots/TImage02").GetComponent<Toggle>().isOn);
        Assert.True(Commands.Find("Canvas/Panel_LikePlay/Rects").transform.localPosition.x < -100);
    }

    [Fact]
    public void HelpersWriteReadPostAndLoad()
    {
        Frames(0.1f);
        string dir = Application.persistentDataPath;
        WriteTxt.instance.fnCreatFile(dir, "notes", "第一行");
        WriteTxt.instance.fnCreatFile(dir, "notes", "第二行");
        // Each call appends one line ending in "\n" to notes.txt.
        Assert.Equal("第一行\n第二行\n", WriteTxt.instance.fnLoadFile(dir, "notes"));
        // Create and load add ".txt" to the name; delete takes the full file name.
        WriteTxt.instance.fnDeleteFile(dir, "notes.txt");
        Assert.False(File.Exists(Path.Combine(dir, "notes.txt")));
        WWWLoad._instance.LoadURL("http://piano.pritatra.example/api/testNet");
        Until(() => WWWLoad._instance.loadOver);
        Assert.Contains("\"code\":200", WWWLoad._instance.result);
        LoadIma loader = Commands.Find(K + "/Helpers").GetComponent<LoadIma>();
        loader.StartCoroutine(loader.LoadImage("http://app.lessons.example/uploads/demo3.png"));
        Until(() => loader.ima.sprite != null);
        // The sprite is named after the file without its extension.
        Assert.Equal("demo3", loader.ima.sprite.name);
    }
}

public class DeveloperPanelTests : HomeTest
{
    const string T = "Canvas_Parts/Panel_Test";

    [Fact]
    public void ButtonsCopyTheVideoAndReadTheCourseId()
    {
        // Btn_6 copies the demo video into persistentDataPath.
        Do("call " + T + "/Btn_6 SendMegText.Btn_6");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "DemoClass.mp4")));
        Do("call " + T + "/Btn_GetCouseID SendMegText.Btn_GetCouseID");
        // The course id is read as 48 after login.
        Assert.Equal(48, GameData.courseID);
    }
}
