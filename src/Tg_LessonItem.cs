/*
 * One lesson tab in the homework screen. A click highlights this tab, clears isPress on the other
 * tabs, and then chains three requests: lesson id to homework id, homework id to its parts, and
 * each part to this student's result. Part types 108, 109 and 110 map to slots 0, 1 and 2 (music
 * theory, rhythm, music) and store their ids on hwMag. Each result sets an isDone flag and a
 * score, then RefreshUI draws the stars and locks, and OpenLock and OpenNextLock unlock parts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class Tg_LessonItem : MonoBehaviour {
	public GameObject Panel_Loading;
	public Transform Panel_Homework;
	public Transform Content;
	public Transform Panel_NoHomework;
	public Transform Hw_MusicTheory;
	public Transform Hw_Rhythm;
	public Transform Hw_Music;
	public Text Tips;
	private string _name;
	private int _id;
	private int id_Homework;
	public HomeworkManager hwMag;
	public bool isPress;
	
	/// <summary>
	/// The uploaded record id and the score for each part, taken from the first result entry in
	/// GetResult.
	/// </summary>
	public int Upload_id_musTheory,score_musTheory;
	public int Upload_id_Rhythm,score_Rhythm;
	public int Upload_id_Music,score_Music;
	public bool isDone01,isDone02,isDone03;
	private List<GameObject> Group = new List<GameObject>();
	private static Dictionary<string,int>gs;
	public void Initialization(string name, int id)
	{
		_name = name;
		this._id = id;
	}
	//关闭所有作业
	public void ClosePanel()
	{
		// childCount-1 leaves the last child of Panel_Homework alone; with three part panels and
		// one more child, only indices 0 to 2 are hidden.
		for (int a = 0; a < Panel_Homework.childCount-1; a++) {
			Panel_Homework.GetChild(a).gameObject.SetActive(false);
		}
	}
	//点击一个Lesson
	public void ClickToTgLesson()
	{
		for (int a = 0; a < Panel_Homework.childCount-1; a++) {
			Panel_Homework.GetChild(a).gameObject.SetActive(false);
		}
		// Starts at 1 because child 0 of Content is not a lesson tab; UIHomePage also skips index
		// 0 when it clears and counts tabs.
		for(int b = 1; b<Content.childCount; b++)
		{
			Content.GetChild(b).GetComponent<Tg_LessonItem>().isPress = false;
		}
		isPress = true;
		// Alpha 1 keeps this tab's image visible, while its siblings below get alpha 0 and turn
		// transparent.
		this.GetComponent<Image>().color = new Color(255,255,255,1);
		Group.Clear();
		for(int c =0;c<this.transform.parent.childCount;c++)
		{
			Group.Add(this.transform.parent.GetChild(c).gameObject);
		}
		Group.Remove(this.gameObject);		
		foreach(GameObject f in Group)
		{
			f.GetComponent<Image>().color = new Color(255,255,255,0);
		}
		// The selected lesson id is kept as text in GameData for other screens to read.
		GameData.LessonID = this._id.ToString();
		Debuger.Log("sdfsdfsdfsdf            " + this._id);
		StartCoroutine(GetHomeworkId(GameData.GetHomeTaskByLessonId + "lessonId="+ this._id)); // 根据lesson 的id 获取Homework的id
	}
	// 根据lesson 的id 获取Homework的id
	private IEnumerator GetHomeworkId(string url)
	{
		WWW w = new WWW(url);
		Panel_Loading.SetActive(true);
		yield return w;
		while (!w.isDone)
		{
			Debuger.Log("Loding... ");
			yield return new WaitForEndOfFrame();
		}
		if (w.error != null) 
		{
			Debuger.LogError("Error:" + w.error);
			Panel_Loading.SetActive(false);
		} 
		else 
		{
			Debuger.Log("服务器成功返回:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if (jd["detail"] != null)
				{
					Panel_Homework.gameObject.SetActive(true);
					Panel_NoHomework.gameObject.SetActive(false);
					Tips.text = "赶快开始做作业吧！";
					// Here detail is the homework id itself rather than an object, so its text is
					// parsed directly.
					id_Homework = int.Parse(jd["detail"].ToString());
					StartCoroutine(GetHomework(GameData.GetChildCourse + "id=" + id_Homework));
				}
				else
				{
					Panel_Loading.SetActive(false);
					Panel_NoHomework.gameObject.SetActive(true);
					Tips.text = "本节课没有作业哟，快去练习其他曲目吧";
					Panel_Homework.gameObject.SetActive(false);
				}
			}
			else 
			{
				Debuger.LogError(jd["description"].ToString());
				Panel_Loading.SetActive(false);
			}
		}	
	}
	// 根据 homework 的id 获取情况信息
	IEnumerator GetHomework(string url)
	{
		WWW w = new WWW(url);
		yield return w;
		// The loading panel is hidden only after this second request returns, so on success it
		// stays up across both requests.
		Panel_Loading.SetActive(false);
		while (!w.isDone)
		{
			Debuger.Log("Loding... ");
			yield return new WaitForEndOfFrame();
		}
		if (w.error != null) 
		{
			Debuger.Log("Error:" + w.error);
		} 
		else 
		{
			Debuger.Log("success return:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals("200"))
			{
				if (jd["detail"]!=null) 
				{
					for(int i = 0; i<jd["detail"].Count; i++)
					{
						string type = jd["detail"][i]["type"].ToString();
						switch(type)
						{
						case "108":
							hwMag.id_MusicTheory = int.Parse(jd["detail"][i]["id"].ToString());
							// Calls the (int, int) overload, which requests the result for slot 0
							// and is not the (string, int) setup overload.
							Initialization(0,hwMag.id_MusicTheory);
							break;
						case "109":
							hwMag.id_Rhythm = int.Parse(jd["detail"][i]["id"].ToString());
							Initialization(1,hwMag.id_Rhythm);
							break;
						case "110":
							hwMag.id_Music = int.Parse(jd["detail"][i]["id"].ToString());
							Initialization(2,hwMag.id_Music);
							break;
						default:
							Debuger.LogError("not contain");
							break;
						}
					}
				}
			}
			else 
			{
				Debuger.LogError(jd["description"].ToString());
			}
		}	
	}
	//从服务器获取 作业的result
	public void Initialization(int i,int id)
	{
		// The slot picks which part panel to show and whose result to ask for; any other value
		// does nothing.
		switch(i)
		{
		case 0:
			Hw_MusicTheory.gameObject.SetActive(true);		
			StartCoroutine(GetResult(GameData.GetStuResult + "partIds=" + id + "&sid=" + GameData.StudentMessage.ID,i)); 
			break;
		case 1:
			Hw_Rhythm.gameObject.SetActive(true);
			StartCoroutine(GetResult(GameData.GetStuResult + "partIds=" +id+ "&sid=" + GameData.StudentMessage.ID,i));
			break;
		case 2:
			Hw_Music.gameObject.SetActive(true);
			StartCoroutine(GetResult(GameData.GetStuResult + "partIds=" +id+ "&sid=" + GameData.StudentMessage.ID,i));break;
		default:
			break;
		}
	}
	IEnumerator GetResult(string url, int type)
	{
		WWW w = new WWW(url);
		yield return w;
		
		while (!w.isDone)
		{
			Debuger.Log("Loding... ");
			yield return new WaitForEndOfFrame();
		}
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
				// A non-empty detail means the part was submitted, and only its first record's id
				// and score are used.
				if (jd["detail"]!=null && jd["detail"].Count>0)
				{
					if(type == 0)
					{
						Upload_id_musTheory = int.Parse(jd["detail"][0]["id"].ToString());
						score_musTheory = int.Parse(jd["detail"][0]["score"].ToString());
						isDone01 = true;
					}
					else if(type ==1)
					{
						Upload_id_Rhythm = int.Parse(jd["detail"][0]["id"].ToString());
						score_Rhythm = int.Parse(jd["detail"][0]["score"].ToString());
						isDone02 = true;
					}
					else if(type==2)
					{
						Upload_id_Music = int.Parse(jd["detail"][0]["id"].ToString());
						score_Music = int.Parse(jd["detail"][0]["score"].ToString());
						isDone03 = true;
					}

				}
				else
				{
					// An empty result clears the flag, so refreshing this lesson does not leave a
					// part marked done from before.
					if(type == 0)
					{
						isDone01 = false;
					}
					else if(type ==1)
					{
						isDone02 = false;
					}
					else if(type==2)
					{
						isDone03 = false;
					}
				}	
				// Runs after each of up to three result replies, so the panels are redrawn as each
				// one arrives.
				RefreshUI();
				OpenLock();
			} 
			else 
			{
				Debuger.LogError(jd["description"].ToString());
			}
		}	
	}
	private void RefreshUI()
	{
		if(isDone01)
		{
			// A done part shows as unlocked with stars from its score; a part not done shows as
			// locked with zero stars.
			Hw_MusicTheory.GetComponent<UIMusicClassShowStar>().Initaization(false,score_musTheory);
		}else{Hw_MusicTheory.GetComponent<UIMusicClassShowStar>().Initaization(true,0);}
		if(isDone02)
		{
			Hw_Rhythm.GetComponent<UIMusicClassShowStar>().Initaization(false,score_Rhythm);
		}else{Hw_Rhythm.GetComponent<UIMusicClassShowStar>().Initaization(true,0);}
		if(isDone03)
		{
			Hw_Music.GetComponent<UIMusicClassShowStar>().Initaization(false,score_Music);
		}else{Hw_Music.GetComponent<UIMusicClassShowStar>().Initaization(true,0);}
		// Each part unlocks once the part before it is done.
		if(isDone01||isDone02||isDone03)
		{ OpenNextLock();}
	}
	//打开自己的锁
	private void OpenLock()
	{
		// Unlocks the first active part panel below the last child, so the earliest shown part is
		// always open.
		for(int a = 0; a<Panel_Homework.childCount-1; a++)
		{
			Debuger.Log(Panel_Homework.childCount);
			if(Panel_Homework.GetChild(a).gameObject.activeSelf)
			{
				Panel_Homework.GetChild(a).GetComponent<UIMusicClassShowStar>().OpenLock(); break;
			}
		}
	}
	//打开下一个锁
	private void OpenNextLock()
	{
		// Slot a is unlocked when slot a-1 is done; for example, isDone01 true with child 1 active
		// unlocks the rhythm panel.
		bool[] done = { isDone01, isDone02, isDone03 };
		for(int a = 1; a<Panel_Homework.childCount-1;a++)
		{
			if(Panel_Homework.GetChild(a).gameObject.activeSelf && done[a-1])
			{
				Panel_Homework.GetChild(a).GetComponent<UIMusicClassShowStar>().OpenLock();
			}
		}	
	}
}
