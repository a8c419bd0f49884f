/*
 * Fills the login ID and password fields from the stored student record and switches from the
 * password panel back to the about-me panel. It also has a coroutine that posts a form, parses the
 * JSON reply and logs it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class ChangePWDManager : MonoBehaviour {
	public Transform panel_ChangePWD;
	public Transform panel_AboutMe;

	public InputField inputField_ID;
	public InputField inputField_PWD;

	public InputField inputField_OldPWD;
	public InputField inputField_NewPWD;
	public InputField inputField_EnsurePWD;

	// Use this for initialization
	void Start () {
		inputField_ID.text = GameData.StudentMessage.Phone;
		inputField_PWD.text = GameData.StudentMessage.PWD;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnBtn_AboutMeChangePWDBackClick()
	{
		panel_ChangePWD.gameObject.SetActive (false);
		panel_AboutMe.gameObject.SetActive (true);
	}



	public IEnumerator SetNewPWDMethod(string url)
	{
		string urlname = string.Empty;
		// 创建一个Form表单  
		WWWForm form = new WWWForm(); 
		form.AddField("url",urlname);
		WWW w = new WWW(url, form);
		yield return w;
		
		// The preceding yield has already waited for the request, so this loop only adds
		// frame-by-frame waiting if it is not yet done.
		while (!w.isDone)
		{
			yield return new WaitForEndOfFrame();
		}

		if (w.error != null)
		{
			
		}
		else
		{
			JsonData jd = JsonMapper.ToObject(w.text);

			// The code is compared as text by concatenating it with an empty string, so a numeric
			// 200 and the string "200" both match.
			if((jd["code"]+string.Empty)=="200")
			{

			
			}
			else if((jd["code"]+string.Empty)=="201")
			{

			}
			Debuger.Log (w.text);

		}
	}


}
