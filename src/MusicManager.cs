/*
 * Runs the music-homework screen: it shows the video panel, fills the static path fields for a
 * demo video and a full performance (video, audio, stave and two text files), then starts the
 * MusicVideoManager on the video panel. There are two ways to fill the paths. GetHw_Music reads
 * local files found by FindFileManager. Initialization takes question IDs and chains web requests,
 * GetQuestion then GetResources01 or GetResources02, which fill the paths from the JSON replies.
 * ClickToBack, ClickToClose and ClickToSure return to the music home page, and while a video is
 * playing they go through the exit confirmation panel.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {
	public GameObject Panel_MucHomePage;
	public Transform Panel_PlaySong;
	public Transform Panel_PlayVideo;
	public Transform Panel_Exit;
	public Transform Panel_Evaluate;

	/// <summary>
	/// Being static, these six paths can be read without a reference to this component, and
	/// whichever loading route ran last decides their values.
	/// </summary>
	public static string path_DemoLesson; //作业视频路径
	public static string path_FinishPlayVideo;//  完整演示视频路径
	public static string path_FinishPlayOgg;//完整演示音频路径
	public static string path_stave;// 完整演示五线谱路径
	public static string path_txt; //完整演示txt路径
	public static string path_MIDItxt;// 完整演示MIDItxt路径


	/// <summary>
	/// sendMessage issues one GetQuestion request per entry here, so an empty list sends no
	/// request.
	/// </summary>
	List<int> _List_QuestionID = new List<int>();
	 public void Initialization(List<int> list_QuestionID)
	{
		Panel_Evaluate.gameObject.SetActive(false);
		Panel_PlaySong.gameObject.SetActive(false);
		Panel_PlayVideo.gameObject.SetActive(true);


		// The list is stored before sendMessage runs because sendMessage reads it.
		_List_QuestionID = list_QuestionID;
		sendMessage();
	}

	public void GetHw_Music() 
	{
		Panel_Evaluate.gameObject.SetActive(false);
		Panel_PlaySong.gameObject.SetActive(false);
		Panel_PlayVideo.gameObject.SetActive(true);
		
		FindFileManager._instance.ClearAllListByHomework();
		FindFileManager._instance.FindHomework(); //作业
		// The fixed indices expect FindHomework to have filled at least one demo entry and four
		// full-performance entries in the order video, txt, MIDI txt, stave; fewer entries throw
		// an index exception.
		path_DemoLesson = FindFileManager._instance.List_HomeworkMusic_ShiFan[0]; //作业视频
		path_FinishPlayVideo = FindFileManager._instance.Arr_HomeworkMusic_WanZou[0];//视频
		path_txt = FindFileManager._instance.Arr_HomeworkMusic_WanZou[1];
		path_MIDItxt = FindFileManager._instance.Arr_HomeworkMusic_WanZou[2];
		path_stave = FindFileManager._instance.Arr_HomeworkMusic_WanZou[3];
		path_FinishPlayOgg = "file://" + path_FinishPlayVideo;
		Debuger.Log(path_DemoLesson+"\n"+path_txt+"\n"+path_MIDItxt);
		// Runs after every path above is assigned.
		Panel_PlayVideo.GetComponent<MusicVideoManager>().Initializtion();	
	}	
	public void sendMessage()
	{
		// All requests start at once, so their replies can arrive and set paths in any order.
		for(int a = 0; a<_List_QuestionID.Count; a++)
		{
			StartCoroutine(GetQuestion(GameData.GetChildCourse + "id=" + _List_QuestionID[a].ToString()));
		}
	}
	//获取 question
	public IEnumerator GetQuesID(string url)
	{
		WWW w = new WWW(url);
		yield return w;
		
		if (w.error != null) 
		{
			Debuger.Log("错误:" + w.error);
		}
		else
		{
			Debuger.Log("服务器成功返回:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if(jd["detail"]!=null)
				{
					// Only the first detail entry's id is used, and any further entries are
					// ignored.
					int id = int.Parse(jd["detail"][0]["id"].ToString());
					StartCoroutine(GetQuestion(GameData.GetChildCourse + "id=" + id)); // 根据question的id获取资源信息
				}
			}
			else 
			{
				Debuger.LogError(jd["description"].ToString());
			}			
		}			
	}
	//获取 question
	public IEnumerator GetQuestion(string url)
	{		
		WWW w = new WWW(url);
		yield return w;
		
		if (w.error != null) 
		{
			Debuger.Log("WWW Error:" + w.error);
		}
		else
		{
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if(jd["detail"]!=null)
				{
					// A reply with one entry goes to GetResources01, which sets the demo video
					// path and restarts the video manager; with two or more entries, each one goes
					// to GetResources02 together with its type.
					if(jd["detail"].Count<2) 
					{
						int id = int.Parse(jd["detail"][0]["id"].ToString());
						string type = jd["detail"][0]["type"].ToString();
						StartCoroutine(GetResources01(GameData.GetResources + "id=" + id + "&type=" + type)); // 根据question的id取资源信息
						
					}
					else
					{
						for(int a = 0; a< jd["detail"].Count;a++)
						{
							int id = int.Parse(jd["detail"][a]["id"].ToString());
							string type = jd["detail"][a]["type"].ToString();
							// The type text is parsed to an int for the switch in GetResources02,
							// and a non-numeric type throws FormatException.
							StartCoroutine(GetResources02(GameData.GetResources + "id=" + id + "&type=" + type, int.Parse(type)));
							
						}
					}
				}
			}
			else
			{
				Debuger.Log(jd["description"].ToString());
			}			
		}	
	}	
	//获取资源数据
	private IEnumerator GetResources01(string url)
	{	
		Debuger.Log(url);
		WWW w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			Debuger.Log("错误:" + w.error);
		}
		else
		{
			Debuger.Log("服务器成功返回:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if (jd["detail"]!=null)
				{
					// The server gives a relative path, and InterQZ is put in front of it; a path
					// of "v/1.mp4" becomes InterQZ + "v/1.mp4".
					path_DemoLesson = GameData.InterQZ + jd["detail"]["path"].ToString();
					Panel_PlayVideo.GetComponent<MusicVideoManager>().Initializtion();
				}			
			}
			else
			{
				Debuger.LogError(jd["description"].ToString());
			}			
		}		
	}	
	private IEnumerator GetResources02(string url, int type)
	{	
		Debuger.Log(url);
		WWW w = new WWW(url);
		yield return w;
		if (w.error != null) 
		{
			Debuger.Log("错误:" + w.error);
		}
		else 
		{
			Debuger.Log("服务器成功返回:"+ w.text);
			JsonData jd = JsonMapper.ToObject(w.text);			
			if (jd["code"].ToString().Equals("200"))
			{				
				if (jd["detail"]!=null)
				{
					// Only type 4, the full performance, changes any path; replies of other types
					// are logged and then dropped.
					switch(type)
					{						
					case 4://完整演示
						if(jd["detail"]["ogg_path"] != null)
						{
							// When a field is null, the earlier value stays, for example one set
							// by GetHw_Music.
							path_FinishPlayOgg = GameData.InterVideoCourse + jd["detail"]["ogg_path"].ToString();
						}	
						if(jd["detail"]["txt_a"] != null)
						{
						}
						if(jd["detail"]["txt_b"] != null)
						{
						}
						if(jd["detail"]["stave_path"] != null)
						{
							path_stave = GameData.InterVideoCourse + jd["detail"]["stave_path"].ToString();
						}
						break;
					}
				}
			}
			else
			{
				Debuger.LogError(jd["description"].ToString());
			}			
		}
	}

	//返回
	public void ClickToBack()
	{
		// While a video plays, Back only opens the exit panel, and ClickToSure or ClickToClose
		// settles it.
		if(GameData.videoPlayState == GameData.VideoPlayState.PLAYING)
		{
			Panel_Exit.gameObject.SetActive(true);
		}
		else
		{
			// The panels go back to their default layout with the video panel active, so the
			// screen reopens on the video.
			Panel_PlaySong.gameObject.SetActive(false);
			Panel_PlayVideo.gameObject.SetActive(true);
			Panel_MucHomePage.SetActive(true);
			
			this.gameObject.SetActive(false);
		}
	}
	//返回点击取消
	public void ClickToClose()
	{
		Panel_Exit.gameObject.SetActive(false);
	}
	// 确定的回调函数
	public void ClickToSure()
	{
		// In FINISHPLAY2 mode the song player is torn down: playback is forced to stop, the record
		// and mistake strings are emptied, the counter is reset, and the player and the
		// PlaySongManager signs are cleared.
		if(GameData.playType == GameData.PlayType.FINISHPLAY2)
		{
			Player._instance.forceStop();
	
			GameData.Str_Record = string.Empty;
			GameData.Str_Misstake = string.Empty;
			Manager.times_JL = 0;
			Player._instance.Clear();
			PlaySongManager._instance.DesSign();
		}
		if(GameData.videoPlayState == GameData.VideoPlayState.PLAYING)
		{
			// MovieStop runs only while playing, but MoveUnLoad runs every time, so a paused or
			// stopped video is unloaded too.
			Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MovieStop();
		}
		Panel_PlayVideo.GetChild(0).GetComponent<VideoPlay>().MoveUnLoad();
		
		Panel_Exit.gameObject.SetActive(false);
		Panel_PlaySong.gameObject.SetActive(false);
		Panel_PlayVideo.gameObject.SetActive(true);
		Panel_MucHomePage.SetActive(true);
		
		this.gameObject.SetActive(false);
	}
	
}
