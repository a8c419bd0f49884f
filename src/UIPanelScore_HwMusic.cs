/*
 * Fills the homework score screen. RefreshUI turns the score into a star count, shows that many
 * star children, writes the pitch, rhythm and duration percentages, and loads the recorded audio
 * so the listen button can be enabled. Score and starNum are static, and ClickToBtn_Finish passes
 * Score to UIPanelFinish_HwMusic, so RefreshUI must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIPanelScore_HwMusic : MonoBehaviour {
	public Transform Panel_PlaySong;
	public Transform Panel_PlayVideo;
	public Transform Panel_Star;
	public Transform Panel_Finish;
	
	public Text Tx_Pitch;//音高得分
	public Text Tx_Rhythm;//节奏得分
	public Text Tx_Timer;//时值得分
	public Text Tx_Title;//作业标题
	
	public Button Btn_Replay;//回放按钮
	public Button Btn_ListenMus;// 试听按钮
	
	public static int Score;
	public  static int starNum;
	
	//刷新页面内容
	public void RefreshUI (float _Score)
	{
		Score = (int)_Score;
		// Takes a 0–100 score: below 30 gives 1 star, below 70 gives 2, 70 and up gives 3.
		if (_Score > 0 && _Score < 30) {
			starNum = 1;
		} else if (_Score >= 30 && _Score < 70) {
			starNum = 2;
		} else if (_Score >= 70) {
			starNum = 3;
		} else {
			starNum = 0;
		}
		
		// Hide every star, then show the first starNum in child order.
		for (int i=0; i<Panel_Star.childCount; i++) {
			Panel_Star.GetChild (i).gameObject.SetActive (false);
		}
		
		for (int j=0; j<starNum; j++) {
			Panel_Star.GetChild (j).gameObject.SetActive (true);
		}
		
		//Show Score
		if (GameData.homeworkState == GameData.HomeworkState.Music) {
			// Each percentage multiplies the per-line score by its own factor (2, 3 or 5) and cuts
			// the result to an int; pitch is shown only for music homework.
			Tx_Pitch.text = "音高 " + (int)(2f * (Manager._instance.Score_Pitch / Player._instance.LineList.Count)) + "%";
		}
		
		Tx_Rhythm.text = "节奏 " + (int)(3f * (Manager._instance.Score_Rhythm / Player._instance.LineList.Count)) + "%";
		Tx_Timer.text = "时值 " + (int)(5f * (Manager._instance.Score_Timer / Player._instance.LineList.Count)) + "%";
		
		//Start to Get the AudioClip
		Btn_ListenMus.GetComponent<AudioSource>().clip = null;
		// Replay is enabled only when a record string exists.
		if (GameData.Str_Record!=string.Empty && GameData.Str_Record!=null) {
			GameData.ButtonBeGray (Btn_Replay, false);
		} else {
			GameData.ButtonBeGray (Btn_Replay, true);
		}

		GameData.ButtonBeGray (Btn_ListenMus, true);
		if (GameData.homeworkState == GameData.HomeworkState.Music) {
			string url = MusicManager.path_FinishPlayOgg;
			StartCoroutine (LoadSound (url));
		}
		if (GameData.homeworkState == GameData.HomeworkState.Rhythm) {
			string url = RhythmManager.path_FinishPlayOgg;
			StartCoroutine (LoadSound (url));
		}
	}
	
	//回放一次
	public void ClickToBtn_Replay ()
	{
		Btn_Replay.GetComponent<MIDIRePlay> ().PlayRecord (GameData.Str_Record);
	}
	
	//播放音乐
	public void ClickToBtn_ListenMus ()
	{
		Btn_ListenMus.GetComponent<AudioSource> ().Play ();
	}
	
	//加载音乐
	IEnumerator LoadSound (string url)
	{
		WWW w = new WWW (url);
		yield return w;
		if (w.error != null) {
			//下载过程中发生错误
		} else {
			//下载的内容
			Btn_ListenMus.GetComponent<AudioSource> ().clip = w.audioClip;
			GameData.ButtonBeGray (Btn_ListenMus, false);
		}
	}
	
	//返回播放曲目
	public void ClickToBtn_Return ()
	{
		// Clears the play state and records as UpLoadScore does, then returns to the video panel.
		GameData.playType = GameData.PlayType.NORMAL;
		Player._instance.Clear ();
		PlaySongManager._instance.DesSign ();
		GameData.Str_Record = string.Empty;
		GameData.Str_Misstake = string.Empty;
		Manager.times_JL = 0;
		
		Panel_PlayVideo.gameObject.SetActive (true);
		Panel_PlayVideo.GetComponent<MusicVideoManager> ().Initializtion ();
		Panel_PlaySong.gameObject.SetActive (false);
	}
	
	//点击完成时，弹出页签
	public void ClickToBtn_Finish ()
	{
		GameData.playType = GameData.PlayType.NORMAL;
		Panel_Finish.gameObject.SetActive(true);
		Panel_Finish.GetComponent<UIPanelFinish_HwMusic>().ShowStar(Score);
	}
}
