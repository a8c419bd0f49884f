/*
 * When enabled, it resets the list scroll position and requests the lessons for the student's
 * grade while a loading panel is shown. Each lesson in the reply becomes a cloned course item, and
 * its two navigation children are switched on or off by the item's place in the list. On disable,
 * every item except the first child is removed.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class CourseDownloadManager : MonoBehaviour
{
	public Transform Content;
	public GameObject _CourseItem;
	public Transform Panel_Loading;
	/// <summary>
	/// _instance is assigned only in Start, so it stays null until this component's first Start has
	/// run.
	/// </summary>
	public static CourseDownloadManager _instance;
	// Use this for initialization
	void Start () {
		_instance=this;
	}
	void OnEnable()
	{
		// The content is moved back to y = 188 on every enable, so a reopened list starts from the
		// same scroll position.
		Content.localPosition=new Vector3(0,188,0);
		StartCoroutine (GetLessonList(GameData.GetLessonByGid+ "gid="+GameData.StudentMessage.Grade_ID.ToString()));	


	}
	

	
	IEnumerator GetLessonList(string url)
	{
		WWW w = new WWW (url);
		Panel_Loading.gameObject.SetActive (true);
		yield return w;
		// The loading panel is hidden as soon as the request finishes, whether or not it failed.
		Panel_Loading.gameObject.SetActive (false);
		
		while (!w.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (w.error != null)
		{
			Debuger.Log ("Error:" +w.error);
		}
		else
		{
			Debuger.Log("success return:"+w.text);

			JsonData jd = JsonMapper.ToObject (w.text);
			if(jd ["code"].ToString ().Equals ("200"))
			{
				if(jd["detail"]!=null)
				{
					for(int i=0;i<jd["detail"].Count;i++)
					{
						LessonItem item=new LessonItem();
						item.name=jd["detail"][i]["name"].ToString();
						item.id=int.Parse (jd["detail"][i]["id"].ToString());
						GameObject go=Instantiate(_CourseItem);
						go.SetActive(true);
						go.transform.SetParent(Content);
						go.transform.localScale=Vector3.one;
						go.transform.localPosition=Vector3.zero;
						go.name=item.name;
						go.GetComponent<CourseItem>().RefreshUI(item);
						// Child 0 and child 1 of the item's first child are toggled by position.
						// With 3 lessons, i = 0 shows only child 1, i = 1 shows both, and i = 2
						// shows only child 0. A single lesson shows neither.
						if(jd["detail"].Count>1)
						{
							if(i<1)
							{
								go.transform.GetChild(0).GetChild(0).gameObject.SetActive(false); 
								go.transform.GetChild(0).GetChild(1).gameObject.SetActive(true); 
							}
							else if(i>=jd["detail"].Count-1)
							{
								go.transform.GetChild(0).GetChild(0).gameObject.SetActive(true); 
								go.transform.GetChild(0).GetChild(1).gameObject.SetActive(false); 
							}
							else
							{
								go.transform.GetChild(0).GetChild(0).gameObject.SetActive(true); 
								go.transform.GetChild(0).GetChild(1).gameObject.SetActive(true); 		
							}
						}
						else
						{
							go.transform.GetChild(0).GetChild(0).gameObject.SetActive(false); 
							go.transform.GetChild(0).GetChild(1).gameObject.SetActive(false); 
						
						}			

					}
				}

			}
			else
			{
				// A non-200 reply only logs its description, and the list stays empty.
				Debuger.Log(jd["description"].ToString());
			}
			
		}
	}

	void OnDisable()
	{
		for(int i=1;i<Content.childCount;i++)
		{
			Destroy(Content.GetChild(i).gameObject);
		}
	}

}
