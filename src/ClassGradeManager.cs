/*
 * Each time the grade view is enabled, it requests lesson scores for the current student and
 * class. For each entry in the reply's detail array it clones the row template under GradeContent
 * and fills it with name, score and optional comments. On disable, every row except the first
 * child is destroyed.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class ClassGradeItem{
	public string name;
	public int score;
	public string comments;
}
public class ClassGradeManager : MonoBehaviour {
	public GameObject P_ClassGradeItem;
	public Transform GradeContent;

	void OnEnable()
	{
		// The sid and cid parameters are appended directly to the base address, so that address
		// must already end with its own query separator.
		StartCoroutine (GetLessonScore(GameData.GetLessonScoreByStudent+"sid="+GameData.StudentMessage.ID+"&cid="+GameData.StudentMessage.Class_ID));
	}

	IEnumerator GetLessonScore(string url)
	{
		WWW w = new WWW (url);
		yield return w;

		if (w.error != null)
		{
			Debuger.Log ("Error:" +w.error);
		}
		else
		{

			JsonData jd = JsonMapper.ToObject (w.text);
			if(jd ["code"].ToString ().Equals ("200"))
			{
				for(int i=0;i<jd["detail"].Count;i++)
				{
					GameObject obj = Instantiate(P_ClassGradeItem);
					obj.transform.SetParent(GradeContent);
					obj.SetActive(true);
					obj.transform.localScale=Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					ClassGradeItem Item=new ClassGradeItem();
					Item.name=jd["detail"][i]["lesson"]["name"].ToString();
					// int.Parse throws on a non-integer score, which ends the coroutine and leaves
					// the rows already created in place.
					Item.score=int.Parse(jd["detail"][i]["lesson"]["score"].ToString());

					// A JSON null comments value leaves Item.comments null.
					if(jd["detail"][i]["lesson"]["comments"]!=null)
					{
						Item.comments=jd["detail"][i]["lesson"]["comments"].ToString();
					
					}
					obj.GetComponent<UIClassGradeItem>().RefeashUI(Item);
				}
			}
		}
	}

	void OnDisable()
	{
		//让content只剩下title
		for(int i=1;i<GradeContent.childCount;i++)
		{
			// Destroy is deferred to the end of the frame, so childCount does not shrink during
			// the loop and index 1 onward is removed in one pass.
			Destroy(GradeContent.GetChild(i).gameObject);
		}
	}

}
