/*
 * When enabled, it removes the earlier lesson tabs (keeping child 0), requests the lessons for the
 * student's grade, and creates one Tg_Lesson tab per entry. Afterwards it decides whether the tab
 * strip scrolls and selects the first lesson. Refeash replays the click on the pressed tab to
 * reload its homework.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;

public class UIHomePage : MonoBehaviour
{
	
	public Transform Tg_Group;
	public Transform Tg_Content;
	public GameObject Tg_Lesson;
	
	public Transform Panel_MusicClass;
	private void OnEnable()
	{
		// Index 0 is kept because it is not a lesson tab.
		for (int a = 1; a < Tg_Content.childCount; a++) {
			Destroy(Tg_Content.GetChild(a).gameObject);
		}
		StartCoroutine (GetLessonList (GameData.GetLessonByGid+"gid="+GameData.StudentMessage.Grade_ID.ToString()));
	}
	//获取年级对应的教材信息
	IEnumerator GetLessonList(string url)
	{
		WWW w = new WWW (url);
		yield return w;
		while (!w.isDone) 
		{
			yield return new WaitForEndOfFrame();
		}
		if (w.error != null) 
		{
			Debuger.LogError("Error：" + w.error);
		}
		else 
		{
			Debuger.Log("success Return: " + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["code"].ToString().Equals ("200")) 
			{
				if(jd["detail"]!=null)
				{
					for(int i = 0; i<jd["detail"].Count; i++)
					{
						LessonItem item = new LessonItem();
						item.name = jd["detail"][i]["name"].ToString();
						item.id = int.Parse(jd["detail"][i]["id"].ToString());
						GameObject go = Instantiate(Tg_Lesson);
						go.SetActive(true);
						
						go.transform.SetParent(Tg_Content);
						go.transform.localScale = Vector3.one;
						go.transform.localPosition = Vector3.zero;
						// The tab label shows its position, for example "Lesson3", while the
						// server's name and id go to Initialization.
						go.name = "Lesson" + (i+1).ToString();
						
						go.transform.GetChild(0).GetComponent<Text>().text = go.name;
						go.GetComponent<Tg_LessonItem>().Initialization(item.name,item.id);
					}
				}
			} 
			else 
			{
				Debuger.LogError(jd["description"].ToString());
			}
		}
		// Runs even on a failed request; Initializtion selects the first lesson when there is one.
		IsScroll();
		Initializtion();
	}
	// 检测 ScrollView 是否滚动
	private void IsScroll()
	{
		float width = Tg_Group.GetComponent<RectTransform>().rect.width;
		// Child 0 is left out of the count; for example, 5 tabs at a preferred width of 120 give
		// 600, and scrolling is enabled only when the group is narrower than that.
		float LessonWidth = (Tg_Content.childCount -1)*Tg_Lesson.GetComponent<LayoutElement>().preferredWidth;
		if(width<LessonWidth)
		{
			Tg_Group.GetComponent<ScrollRect>().enabled = true;
		}
		else
		{
			Tg_Group.GetComponent<ScrollRect>().enabled = false;
		}
	}
	//初始化
	private void Initializtion()
	{
		if (Tg_Content.childCount > 1)
			Tg_Content.GetChild(1).GetComponent<Tg_LessonItem>().ClickToTgLesson();
	}
	//刷新
	public void Refeash()
	{
		for(int a = 1; a<Tg_Content.childCount;a++)
		{
			// Clicking the pressed tab again reloads its homework id, its parts and its results.
			if(Tg_Content.GetChild(a).GetComponent<Tg_LessonItem>().isPress)
			{
				
				Tg_Content.GetChild(a).GetComponent<Tg_LessonItem>().ClickToTgLesson();
				
			}
		}
	}

	//点击音乐课控件上的返回
	public void OnBtn_ClassMusicBackClick()
	{
		Panel_MusicClass.gameObject.SetActive(false);
	}
}

public class LessonItem
{
	public string name;
	public int id;
}
