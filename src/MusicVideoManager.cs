/*
 * Plays a demonstration video for the current homework, then starts the performance on the next
 * step. File paths come from MusicManager or RhythmManager, chosen by GameData.homeworkState. Each
 * video change unloads and reloads the VideoPlay component on Panel_Play_Sheet, and playback
 * starts half a second later through Invoke. ClickToNext also hands the two text file paths to the
 * Player on Panel_PlaySong. It shows the stave image, read synchronously by LoadByIO and scaled to
 * the image's width.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MusicVideoManager : MonoBehaviour{
	public Transform Panel_Music;
	public Transform Panel_Play_Sheet;
    public Transform Panel_PlaySong;
    public Image Img_SheetMusic;
    public Button Btn_Next;
    public void Initializtion() {
        Panel_Play_Sheet.GetComponent<VideoPlay>().MoveUnLoad();
        // When the state is neither Music nor Rhythm, url stays empty and is passed to MovieLoad
        // as it is.
        string url=string.Empty;
        if (GameData.homeworkState == GameData.HomeworkState.Music) {
            url = "file://" + MusicManager.path_DemoLesson;
        }
        if (GameData.homeworkState == GameData.HomeworkState.Rhythm) {
            url = "file://" + RhythmManager.path_DemoLesson;
        }
        Panel_Play_Sheet.GetComponent<VideoPlay> ().MovieLoad (url);
        // Invoke finds videoPlay by its name string, so renaming that method stops playback
        // without a compile error.
        Invoke("videoPlay", 0.5f);
        GameData.ChangeButtonState(Btn_Next, false);
    }
    private void videoPlay() {
        Panel_Play_Sheet.GetComponent<VideoPlay>().MoviePlay();
    }
    public void ClickToNext() {
        GameData.ChangeButtonState(Btn_Next, true);
        Panel_PlaySong.gameObject.SetActive(true);
        // The Rhythm and Music branches differ only in the source manager and the play type,
        // RHYTHMPLAY1 against FINISHPLAY2. A state can match only one of them.
        if (GameData.homeworkState == GameData.HomeworkState.Rhythm) {
            GameData.playType = GameData.PlayType.RHYTHMPLAY1;
            string midFilePath = RhythmManager.path_txt;
            string midiTxtPath = RhythmManager.path_MIDItxt;
            Debuger.Log(midFilePath + "       " + midiTxtPath);
            Panel_PlaySong.GetComponent<Player>().Play(midFilePath, midiTxtPath);
            Panel_Play_Sheet.GetComponent<VideoPlay>().MoveUnLoad();
            string url = "file://" + RhythmManager.path_FinishPlayVideo;
            Panel_Play_Sheet.GetComponent<VideoPlay>().MovieLoad(url);
            Invoke("videoPlay", 0.5f);
            string path_Image = RhythmManager.path_stave;
            Debuger.Log(path_Image);
            LoadByIO(path_Image);
        }
        if (GameData.homeworkState == GameData.HomeworkState.Music) {
            GameData.playType = GameData.PlayType.FINISHPLAY2;
            string midFilePath = MusicManager.path_txt;
            string midiTxtPath = MusicManager.path_MIDItxt;
            Debuger.Log(midFilePath + "       " + midiTxtPath);
            Panel_PlaySong.GetComponent<Player>().Play(midFilePath, midiTxtPath);
            Panel_Play_Sheet.GetComponent<VideoPlay>().MoveUnLoad();
            string url = "file://" + MusicManager.path_FinishPlayVideo;
            Panel_Play_Sheet.GetComponent<VideoPlay>().MovieLoad(url);
            Invoke("videoPlay", 0.5f);
            string path_Image = MusicManager.path_stave;
            Debuger.Log(path_Image);
            LoadByIO(path_Image);
        }
    }
    /// <summary>
    /// Keeps the image's current width and sets its height to keep the texture's aspect ratio. A
    /// 1200x600 texture in a 400-wide image gives ratio 3 and height 200. The sprite is then
    /// rebuilt with a centred pivot.
    /// </summary>
    IEnumerator LoadImage(string path_Image) {
        WWW www = new WWW("file://" + path_Image);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error)) {
            Texture2D tex = www.texture;
            float ratio = tex.width / Img_SheetMusic.rectTransform.sizeDelta.x;
            Img_SheetMusic.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            Img_SheetMusic.rectTransform.sizeDelta = new Vector2(Img_SheetMusic.rectTransform.sizeDelta.x,
                                tex.height / ratio);
            Img_SheetMusic.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                new Vector2(0.5f, 0.5f));
        } else {
            Debuger.Log(www.error);
        }
    }
    /// <summary>
    /// FileMode.Open throws if the file does not exist. LoadImage resizes the 300x200 starting
    /// texture to the decoded image's real size. The same width-keeping scaling as LoadImage
    /// follows, but the sprite keeps a bottom-left pivot.
    /// </summary>
    void LoadByIO(string path_Image) {
        System.IO.FileStream fs = new System.IO.FileStream(path_Image, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        fs.Seek(0, System.IO.SeekOrigin.Begin);

        byte[] bt = new byte[fs.Length];
        fs.Read(bt, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();

        int width = 300;
        int height = 200;

        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bt);

        float ratio = texture.width / Img_SheetMusic.rectTransform.sizeDelta.x;
        Img_SheetMusic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        Img_SheetMusic.rectTransform.sizeDelta = new Vector2(Img_SheetMusic.rectTransform.sizeDelta.x,
                            texture.height / ratio);
    }
}
