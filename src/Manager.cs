/*
 * Handles piano input and the on-screen log for a Unity scene. On Android, Start registers
 * GetKeyIndex and GetState to receive piano messages as strings, and the button handlers send
 * light, mute and tone commands through USBData. Each handler appends a line to the static str and
 * calls UpdateShow, which clears str after maxLineNum lines. GetKeyIndex parses press and release
 * messages and triggers lesson-specific keyboard effects; in FINISHPLAY2 or RHYTHMPLAY1 it also
 * records press timing into GameData.Str_Record and calls GetScore on release. GetScore grades the
 * note at index_01 in Player's LineList, adds to the three score fields and places miss markers
 * cloned from Img_Sign.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Net.Sockets;

public class Manager : MonoBehaviour {
	public static Manager _instance;

	/// <summary>
	/// Lines appended since str was last cleared; UpdateShow resets it to 0 when it reaches
	/// maxLineNum.
	/// </summary>
	private int UpdateTimes;
	public int maxLineNum;
	public GameObject prefab;
	/// <summary>
	/// Zero-based key index of the latest press, which GetScore compares with Player's
	/// shouldClickNum.
	/// </summary>
	public int ClickDown;
	/// <summary>
	/// Position in Player's LineList of the note GetScore grades next; one release advances it at
	/// most once, and sometimes not at all.
	/// </summary>
	public int index_01;
	//计算得分
	public float Score_Pitch;
	/// <summary>
	/// Score_Pitch gains 50 per right key inside the widest window, Score_Rhythm up to 30 and
	/// Score_Timer up to 20 per graded release.
	/// </summary>
	public float Score_Timer;
	public float Score_Rhythm;
	/// <summary>
	/// Template cloned for each miss marker placed over a note.
	/// </summary>
	public GameObject Img_Sign;
	public GameObject  Loading;
	int times;
	private bool isPress;
	//记录数据
	public static float startTime_Press;   //按下时间
	/// <summary>
	/// Hold time of the last released key in milliseconds, truncated to a whole number before it is
	/// stored.
	/// </summary>
	private float pressTime_Press;   //弹完这个键多久后 理论持续时间
	/// <summary>
	/// Time.time of the last release; the next press measures its gap from this value.
	/// </summary>
	private float leaveTime_Uplift;  //抬起时间
	/// <summary>
	/// Milliseconds between the previous release and this press, e.g. a release at 3.20 s and a
	/// press at 3.75 s give 550.
	/// </summary>
	private int waitTime_Press;  //按下的 和前一个音符的抬起时间的差距
	/// <summary>
	/// Count of entries written to Str_Record; while it is 0 the gap field is written as 1500
	/// instead of waitTime_Press.
	/// </summary>
	public static int times_JL;
	public static int Times_Play;
	public string Str_Mistake;

	/// <summary>
	/// Markers placed so far; GetScore compares the last one's rounded x with the note's x so that
	/// a second marker is not stacked at the same x.
	/// </summary>
	public List<GameObject> List_Sign=new List<GameObject>();
	public Transform Panel_PlayVideo;
	private MidiPlayer players;
	/// <summary>
	/// Margin for GetScore's duration-miss test, in the same units as ClickTime and the note times.
	/// </summary>
	public double offset = 1000d;

	/// <summary>
	/// Shared log text; handlers append newline-terminated lines and UpdateShow empties it.
	/// </summary>
	public static string str = null;

	// Use this for initialization
	void Awake() {
		// Same value as SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		Debuger.EnableLog = false;
	}

	void Start () {
		// Assigned in Start, so another object's Awake still sees the previous value of _instance.
		_instance = this;
		InitInstruments();
		if(Application.platform == RuntimePlatform.Android)
		{
			// Registers GetKeyIndex and GetState as the receiver methods on the object named Main
			// Camera; this is only done on Android.
			USBData.getKeyIndex();
			USBData.getState();
		}
	}
	void Update()
	{

	}
	void InitInstruments()
	{
		// One clone per instrument name, each 28 units below the one before, so entry 2 sits at
		// the template's y minus 56.
		for(int i=0;i<Instrument.Instruments.Length;i++)
		{
			GameObject item = Instantiate(prefab, Vector3.zero, Quaternion.identity)as GameObject;
			// SetParent appends each clone after the existing children, so the clones keep
			// instrument order among their siblings.
			item.transform.SetParent(prefab.transform.parent);
			item.SetActive(true);
			item.name = Instrument.Instruments[i];
			RectTransform tran = item.GetComponent<RectTransform>();
			RectTransform pre = prefab.GetComponent<RectTransform>();
			tran.localScale =Vector3.one;
			tran.localPosition =new Vector3(pre.localPosition.x, pre.localPosition.y-28*i);
			tran.sizeDelta =pre.sizeDelta;
			// The first child of each clone holds the label Text.
			item.transform.GetChild (0).GetComponent<Text> ().text = item.name;
		}
	}
	public void UpdateShow()
	{
		// Example with maxLineNum 20: the 20th call resets the counter and empties str, including
		// the line that was just appended.
		UpdateTimes++;
		if (UpdateTimes >= maxLineNum)
		{
			UpdateTimes = 0;
			str = string.Empty;
		}
	}
	/// <summary>
	/// 点亮当前颜色所有灯光
	/// </summary>
	public void OnBtnPutOutAllLightClick()
	{
		// The loop covers key indices 0 to 87 and runs only on Android, while the log line is
		// added on every platform.
		if (Application.platform == RuntimePlatform.Android)
		{
			for (int i = 0; i < 88; i++)
			{
				USBData.SetLightOut(i);
			}
		}
		str += "点亮当前颜色所有灯光" + "\n";
		UpdateShow();
	}

	/// <summary>
	/// 熄灭当前颜色所有灯光
	/// </summary>
	public void OnBtnPutUpAllLightClick()
	{
		// No platform check guards this loop, unlike the handler above.
		for (int i = 0; i < 88; i++)
		{
			USBData.SetLightBright(i);
		}
		str += "熄灭当前颜色所有灯光" + "\n";
		UpdateShow();
	}
	/// <summary>
	/// 全部静音
	/// </summary>
	public void OnBtnAllMuteClick()
	{
		// Sends a per-key mute for each of the 88 indices rather than calling USBData.AllMute.
		for (int i = 0; i < 88; i++)
		{
			USBData.KeyMute(i);
		}
		str += "全部静音" + "\n";
		UpdateShow();
	}
	/// <summary>
	/// 红灯
	/// </summary>
	public void OnLightRedClick()
	{
		// Only changes the stored color used by later SetLightBright and SetLightOut calls;
		// nothing is sent to the piano here.
		USBData.SetLightColor(0);
		str += "红灯" + "\n";
		UpdateShow();
	}
	/// <summary>
	/// 蓝灯
	/// </summary>
	public void OnLightBlueClick()
	{
		USBData.SetLightColor(1);
		str += "蓝灯"+"\n";
		UpdateShow();
	}

	/// <summary>
	/// 按钮点击发送数据
	/// </summary>
	public void OnMusicTypeClick(Button btn)
	{
		// Sends the button's sibling index minus one, e.g. sibling index 3 sends 2; the log line
		// repeats the same value.
		USBData.MusicType(btn.transform.GetSiblingIndex()-1);

		str += "选择了第" +( btn.transform.GetSiblingIndex()-1)+"个音色：" + btn.name +"\n";
		UpdateShow();
	}

	/// <summary>
	/// Receives raw piano messages: the text after the first '=' (or the whole string if there is
	/// no '=', since IndexOf gives -1) is split on spaces. The token pair 9 and 9f marks a press
	/// and 8 and 8f a release. Token 2 is the key in hex minus 21, so 3c (60) gives key 39, and on
	/// a press token 3 is the logged force. Any other pair is only logged.
	/// </summary>
	public void GetKeyIndex(string index)
	{
		//以=截取数据
		string[] arr = index.Substring(index.IndexOf('=')+1).Split(' ');
		if (arr[0]== "9" && arr[1]== "9f")
		{
			// pressNum is reset on both press and release.
			GameData.isPress = true;
			GameData.pressNum = 0;
			int key = Convert.ToInt32(arr[2],16) - 21;
			int lift = Convert.ToInt32(arr[3],16);
			str += "在钢琴上使用力度" + lift + " 按下了：第" + key + "键" + "\n";
			ClickDown = key;
			//判断玩法
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType != GameData.FollowPlayType.FOLLOW_PLAY && GameData.followPlayType != GameData.FollowPlayType.TOGETHER2Q1 && GameData.followPlayType != GameData.FollowPlayType.TOGETHER2Q2)
			{
				// In FOLLOWPLAY0, any follow type other than FOLLOW_PLAY, TOGETHER2Q1 or
				// TOGETHER2Q2 stops here: the log line is already appended, but UpdateShow, the
				// light and the timing record are all skipped.
				return;
			}
			// The checks below are independent ifs, but each lesson ID appears at most once per
			// follow type, so at most one effect runs per press. The same ID can pick a different
			// effect under another follow type; 631, for example, uses PinaoFlashOneSpectrum under
			// FOLLOW_PLAY and ElasticPinao under TOGETHER2Q1.
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType==GameData.FollowPlayType.FOLLOW_PLAY&&GameData.LessonID.Equals("2"))
			{
				//完全重现炫彩钢琴
				PinaoFlash._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && GameData.LessonID.Equals("900"))
			{
				ElasticPinao._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && GameData.LessonID.Equals("172"))
			{
				ElasticPinao._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("598") || GameData.LessonID.Equals("947")))
			{
				ElasticPinao._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("289") || GameData.LessonID.Equals("631")))
			{
				PinaoFlashOneSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("376") || GameData.LessonID.Equals("632")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("451") || GameData.LessonID.Equals("633")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("1011") || GameData.LessonID.Equals("1335")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("1083") || GameData.LessonID.Equals("1402")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("1167") || GameData.LessonID.Equals("1480")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.FOLLOW_PLAY && (GameData.LessonID.Equals("1202") || GameData.LessonID.Equals("1554")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}


			// The TOGETHER2Q1 IDs overlap those of FOLLOW_PLAY and TOGETHER2Q2 but map to
			// different effects.
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("212") || GameData.LessonID.Equals("631")))
			{
				ElasticPinao._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("316") || GameData.LessonID.Equals("632")))
			{
				PinaoFlashOneSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("397") || GameData.LessonID.Equals("633")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("474") || GameData.LessonID.Equals("1335")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}

			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("1031") || GameData.LessonID.Equals("1402")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("1105") || GameData.LessonID.Equals("1480")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && (GameData.LessonID.Equals("1183") || GameData.LessonID.Equals("1554")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}

			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q1 && GameData.LessonID.Equals("1243"))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}


			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("316") || GameData.LessonID.Equals("632")))
			{
				ElasticPinao._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("397") || GameData.LessonID.Equals("633")))
			{
				PinaoFlashOneSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("474") || GameData.LessonID.Equals("1335")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("1031") || GameData.LessonID.Equals("1402")))
			{
				PinaoFlashDoubleSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("1105") || GameData.LessonID.Equals("1480")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && (GameData.LessonID.Equals("1183") || GameData.LessonID.Equals("1554")))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FOLLOWPLAY0 && GameData.followPlayType == GameData.FollowPlayType.TOGETHER2Q2 && GameData.LessonID.Equals("1243"))
			{
				PinaoFlashFourSpectrum._instance.perfectPinaoFlash(ClickDown);
			}
			// While a MIDI plays, pressing the expected key turns that key's light off through
			// SetLightOut with the current color.
			if (GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING && ClickDown == Player._instance.shouldClickNum)
			{
				USBData.SetLightOut(ClickDown);
			}
			if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
			{
				// ClickTime has to be set here, before the release, because GetScore compares it
				// with the note's start time.
				GameData.ClickTime = Player._instance.GetClickTiome();
				startTime_Press = Time.time;
				// Milliseconds since the previous release. Before any release leaveTime_Uplift is
				// 0, so the gap equals Time.time; the first record writes 1500 in its place while
				// times_JL is 0.
				waitTime_Press =  (int)((startTime_Press - leaveTime_Uplift)*1000);

			}

		}
		else if (arr[0]== "8" && arr[1]== "8f")
		{
			// On release no lesson effect runs; only the log, UpTime and, in the two scoring
			// modes, the record are updated.
			GameData.isPress = false;
			GameData.pressNum = 0;
			int key = Convert.ToInt32(arr[2], 16) - 21;
			str += "在钢琴上抬起了：第" + key + "键" + "\n";

			if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
			{
				// UpTime is set before GetScore, which reads it in the duration checks;
				// leaveTime_Uplift is updated afterwards for the next press.
				GameData.UpTime = Player._instance.GetClickTiome();
				GetScore();
				leaveTime_Uplift = Time.time;
				pressTime_Press = (int)((leaveTime_Uplift - startTime_Press)*1000);
				if (times_JL < 1) {
					// Record format is key|gap|hold]; for example, key 39 held for 0.4 s as the
					// first record gives 39|1500|400].
					GameData.Str_Record += key + "|" + 1500 + "|" + pressTime_Press + "]";
					times_JL++;
				} else {
					GameData.Str_Record += key + "|" + waitTime_Press + "|" + pressTime_Press + "]";
					times_JL++;
				}
			}
		}
		else
		{
			// Unrecognised token pairs are only logged, and no game state changes.
			str += "钢琴数据Index:" + index + " 此数据未解析" + "\n";
		}
		UpdateShow();

	}

	/// <summary>
	/// Grades the note at index_01 against ClickTime and UpTime and must run after both are set for
	/// this release. The windows are multiples of the note's start time, so with a start of 10 the
	/// widest key window runs from over 1 up to 19 and the tightest rhythm window from over 8 up to
	/// 12; they widen for later notes. Returns at once when every note has been graded.
	/// </summary>
	private void GetScore()
	{
		//计算得分（所有音都已评过时不再计分）
		if (index_01 >= Player._instance.LineList.Count) return;
		float nowTime = Player._instance.LineList[index_01].startTime;
		// End of the note: its start plus its deltaTime.
		float afterTime = Player._instance.LineList[index_01].startTime + Player._instance.LineList[index_01].deltaTime;
		Debuger.Log("按下时间 开始时间：" + GameData.ClickTime + "____" + nowTime);
			// Right key inside the widest window gives 50 pitch points and 5 rhythm points, and
			// the nested windows add 5, 10 and 10 more. Example with a start of 10: ClickTime 10.5
			// earns all 30, while ClickTime 13 passes 4–16 and 6–14 but not 8–12 and earns 20.
			if (Player._instance.shouldClickNum == ClickDown && GameData.ClickTime > nowTime *0.1 && GameData.ClickTime <= nowTime * 1.9)
			{
				// 一个音只前进一次：节奏miss已前进时，时值判定不再前进
				int index = index_01;
				Debuger.Log("++++Time OK++++");
				Debuger.Log("++++Key OK++++");
				Score_Pitch += 50;
				Score_Rhythm += 5f;
				if (GameData.ClickTime > nowTime*0.4 && GameData.ClickTime <= nowTime * 1.6)
				{
					Score_Rhythm += 5f;
					if (GameData.ClickTime  > nowTime*0.6 && GameData.ClickTime <= nowTime * 1.4)
					{
						Score_Rhythm += 10f;
						if (GameData.ClickTime > nowTime *0.8 && GameData.ClickTime <= nowTime * 1.2)
                        {
							Score_Rhythm += 10f;
						}
					}
				}else
				{
				// Rhythm miss: the marker goes at Player's index_ShowLoG line and is skipped when
				// the last marker has the same rounded x; pos and size go into Str_Misstake only
				// when a marker is placed.
				Debuger.Log("持续时间miss:" + index_01);
				int i= Player._instance.index_ShowLoG;
				//判断是否重复

				if (List_Sign.Count>0)
				{
					Vector3 vec= List_Sign[List_Sign.Count - 1].transform.localPosition;
					if (Math.Round(vec.x) != Player._instance.LineList[i].pos.x)
					{
						GameObject Img=	Instantiate(Img_Sign);
						Img.SetActive(true);
						Img.transform.SetParent(gameObject.transform.GetChild(0).transform);
						Img.transform.localScale = Vector3.one;
						Img.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[i].pos;
						Img.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[i].size;
						Img.GetComponent<Image>().color = new Color(244f/ 255f, 229 / 255f, 405 / 255f, 120 / 255f);
						GameData.Str_Misstake += Player._instance.LineList[i].pos.ToString() + "/" + Player._instance.LineList[i].size + "]";
						List_Sign.Add(Img);
					}
				}else
				{
					// With no markers yet there is nothing to compare against, so the marker is
					// placed with Img_Sign's own color.
					GameObject Img = Instantiate(Img_Sign);
					Img.SetActive(true);
					Img.transform.SetParent(gameObject.transform.GetChild(0).transform);
					Img.transform.localScale = Vector3.one;
					Img.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[i].pos;
					Img.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[i].size;
					GameData.Str_Misstake += Player._instance.LineList[i].pos.ToString() + "/" + Player._instance.LineList[i].size + "]";
					List_Sign.Add(Img);
				}
					// Advancing here makes the later index_01 == index checks false, so the note
					// is not advanced a second time.
					index_01++;
				}
				// Duration window: a press after 0.2 of the start and a release by 1.8 of the end
				// earn 5, and the tighter bounds 0.4/1.6, 0.6/1.4 and 0.85/1.25 add 5 each, up to
				// 20. Example with start 10 and end 12: a press at 9 and a release at 13 pass all
				// four (13 ≤ 15) and earn 20.
				if (GameData.ClickTime > nowTime * 0.2 && GameData.UpTime <= afterTime * 1.8)
				{
					Debuger.Log("时间正确");
					
					Score_Timer += 5;
					if (GameData.ClickTime > nowTime * 0.4 && GameData.UpTime <= afterTime * 1.6)
					{
						Score_Timer += 5;
						if (GameData.ClickTime > nowTime * 0.6 && GameData.UpTime <= afterTime *1.4)
						{
							Score_Timer += 5;
							if (GameData.ClickTime > nowTime * 0.85 && GameData.UpTime <= afterTime * 1.25)
							{
								Score_Timer += 5;
							}
						}
					}
					if (index_01 == index) index_01++;
				}
				else if (GameData.ClickTime > afterTime + offset || GameData.UpTime < nowTime - offset)
				{
					// Duration miss means a press more than offset after the note's end, or a
					// release more than offset before its start. When neither this nor the branch
					// above matches, index_01 stays put unless the rhythm miss has already
					// advanced it.
					Debuger.Log("持续时间miss:" + index_01);
					int i = Player._instance.index_ShowLoG;
					if (List_Sign.Count > 0)
				{
						if (Math.Round(List_Sign[List_Sign.Count - 1].transform.localPosition.x) != Player._instance.LineList[i].pos.x)
					{
						GameObject Img = Instantiate(Img_Sign);
						Img.SetActive(true);
						Img.transform.SetParent(gameObject.transform.GetChild(0).transform);
						Img.transform.localScale = Vector3.one;
						Img.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[i].pos;
						Img.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[i].size;
						Img.GetComponent<Image>().color = new Color(155f / 255f, 224f / 255f, 243f / 255f, 120f / 255f);
						GameData.Str_Misstake += Player._instance.LineList[i].pos.ToString() + "/" + Player._instance.LineList[i].size + "]";
						List_Sign.Add(Img);
						}
					}
				else
				{
						GameObject Img = Instantiate(Img_Sign);
						Img.SetActive(true);
						Img.transform.SetParent(gameObject.transform.GetChild(0).transform);
						Img.transform.localScale = Vector3.one;
						Img.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[i].pos;
						Img.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[i].size;
						GameData.Str_Misstake += Player._instance.LineList[i].pos.ToString() + "/" + Player._instance.LineList[i].size + "]";
						List_Sign.Add(Img);
					}
					if (index_01 == index) index_01++;
				}
			}
			else
			{
				// Wrong key or outside the widest window: a red marker is placed only when a
				// marker already exists, index_ShowLoG is above 0 and the last marker's x differs.
				// Nothing goes into Str_Misstake, and index_01 advances in every case.
				Debuger.Log("时间miss:" + index_01);
				
				int i= Player._instance.index_ShowLoG;
				//判断是否重复
			if (List_Sign.Count>0)
			{
				if (i > 0)
				{
					if (Math.Round(List_Sign[List_Sign.Count - 1].transform.localPosition.x) != Player._instance.LineList[i].pos.x)
					{
						GameObject Img=	Instantiate(Img_Sign);
						Img.SetActive(true);
						Img.transform.SetParent(gameObject.transform.GetChild(0).transform);
						Img.transform.localScale = Vector3.one;
						Img.transform.GetComponent<RectTransform>().localPosition = Player._instance.LineList[i].pos;
						Img.transform.GetComponent<RectTransform>().sizeDelta = Player._instance.LineList[i].size;
						Img.GetComponent<Image>().color = Color .red;
						List_Sign.Add(Img);
					}
				}
			}else
			{
				// On a first miss with no markers, an inactive clone is stored so that later
				// misses have a last marker to compare against.
				GameObject Img1 = Instantiate(Img_Sign);

				List_Sign.Add(Img1);
				Img1.SetActive(false);
			}
				index_01++;
			}
	}

	public void GetState(string state)
	{
		// Any state other than exactly link-success, including one that differs only in case,
		// marks the piano as unlinked.
		str += "钢琴当前状态：" + state + "\n";
		UpdateShow();
		if(state.Equals("link-success"))
		{
			GameData.isPianoLink = true;
		}
		else
		{
			GameData.isPianoLink = false;
		}

	}

	public void OpenLoading()
	{
		// Shows the loading panel; CloseLoading hides it again.
		Loading.SetActive( true);
	}
	/// <summary>
	/// 关闭弹出加载界面
	/// </summary>
	public void CloseLoading()
	{
		Loading.SetActive(false);
	}
}
