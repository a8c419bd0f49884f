/*
 * On start, it downloads the demo-class list, builds one ClassItem copy under Panel_Class for each
 * entry, and loads each item's picture in its own coroutine. The loading panel is shown for the
 * request. It is hidden on a request error, when detail is null, or when any picture request ends.
 * After all items exist, AboutMeManager's song count is refreshed.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;

public class PanelMe_Class : MonoBehaviour
{
	public Transform Panel_Class;
	public GameObject ClassItem;
	public Transform Panel_Loading;
	void Start()
	{
		StartCoroutine (CheckInternetMethod(GameData.InterDemoClass));
	}
	public IEnumerator CheckInternetMethod(string url)
	{
		Panel_Loading.gameObject.SetActive(true);
		WWW w = new WWW(url);
		yield return w;
		while(!w.isDone)
		{
			Debuger.Log("zhengzai jiazai ");
			yield return new WaitForEndOfFrame();
		}
		if (w.error != null)
		{
			Debuger.Log("错误:" + w.error);
			Panel_Loading.gameObject.SetActive(false);
		}
		else
		{
			Debuger.Log("服务器成功返回:" + w.text);
			JsonData jd = JsonMapper.ToObject(w.text);
			if (jd["detail"]!=null)
			{
				Debuger.Log(jd["detail"]["list"].Count);
				for(int i = 0; i< jd["detail"]["list"].Count ;i++ )
				{
					DemoClass item = new DemoClass();						
					// Joining with an empty string turns the value into text, and a null value
					// into an empty string, so none of these fields is null.
					item.author = jd["detail"]["list"][i]["author"] + "";
					item.imgUrl = jd["detail"]["list"][i]["pic_path"] + "";
					item.name = jd["detail"]["list"][i]["name"] + "";
					// An empty knowledge point is replaced by fallback text so that the item never
					// shows a blank.
					if(jd["detail"]["list"][i]["know_point"] + "" != "")
					{
						item.Knowledge = jd["detail"]["list"][i]["know_point"] + "";
					}
					else
					{
						item.Knowledge = "无";
					}
					item.videoUrl = GameData.InterQZ + jd["detail"]["list"][i]["path"] + "";					
					if(jd["detail"]["list"][i]["like_number"] + "" !="")
					{
						// An empty like count becomes 0, and text that is not numeric throws
						// FormatException.
						item.zan = int.Parse(jd["detail"]["list"][i]["like_number"] + "");
					}
					else
					{
						item.zan = 0;
					}
					AddItem(item);
				}
				// Called once, after every item is added.
				AboutMeManager._instance.updateSongAmount();
			}
			else
			{
				Panel_Loading.gameObject.SetActive(false);
			}
			
		}
	}
	
	private void AddItem(DemoClass item)
	{
		GameObject go = Instantiate(ClassItem,Vector3.zero,Quaternion.identity) as GameObject;
		//设置父节点
		go.transform.SetParent(Panel_Class);
		go.SetActive(true);
		go.GetComponent<RectTransform>().localScale = Vector3.one;
		go.GetComponent<DemoClassItem>().txt_Name.text = item.name;
		go.GetComponent<DemoClassItem>().vidioUrl = item.videoUrl;
		go.GetComponent<DemoClassItem>().Knowledge = item.Knowledge;
		go.GetComponent<DemoClassItem>().txt_LikeNum.text = item.zan + "";
		go.GetComponent<DemoClassItem>().teacherName = item.author;
		//图片
		StartCoroutine(WWWImage(go ,GameData.InterQZ + item.imgUrl));
		
	}
	public IEnumerator WWWImage(GameObject go, string url)
	{
		WWW w = new WWW(url);
		
		yield return w;
		if (w.isDone)
		{
			// A URL equal to InterQZ alone means the image path was empty, so no sprite is made.
			if (url != GameData.InterQZ)
			{
				Texture2D tex = w.texture;
				// The sprite covers the whole texture, and its pivot is the bottom-left corner.
				go.GetComponent<DemoClassItem>().image_Pic.sprite = Sprite.Create(tex,new Rect(0.0f,0.0f,tex.width,tex.height),Vector2.zero);
			}
		}
		// Runs after every picture request, so the first one to finish hides the loading panel.
		Panel_Loading.gameObject.SetActive(false);
	}
}
