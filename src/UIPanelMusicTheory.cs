/*
 * Runs the music theory lesson panel. On Start it reads the question set from a bundled JSON text
 * resource, plays the first detail entry's video and fills questionInfo for UIMissQuestionItem to
 * read. Initialization fetches a lesson from the server by index and plays its video through the
 * MediaPlayerCtrl on playImage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine.UI;

public class UIPanelMusicTheory : MonoBehaviour {
	public GameObject Panel_MucHomePage;
	public UnityEngine.UI.RawImage playImage;
	public Transform Panel_Play;
	public Transform Panel_Question;
	public Button Btn_Misstake;

	/// <summary>
	/// Holds one reference per question, all to the same QuestionInfo1, so readers index it and its
	/// lists with the same number.
	/// </summary>
	public List<QuestionInfo1> questionInfo = new List<QuestionInfo1>();

	void OnEnable()
	{
	}
	// Use this for initialization
	void Start () {
		LoadMessage();
	}

	void LoadMessage()
	{
		// The resource's ToString gives the JSON text, which is then parsed; a code other than
		// "200" only logs the description.
		string url = Resources.Load("QuestionJson_Text").ToString();
		Debuger.Log(url);
		JsonData jd = JsonMapper.ToObject(url);
		Debuger.Log(jd);
		Debuger.Log(jd["code"].ToString());
		if(jd["code"].ToString().Equals("200"))
		{
			if(jd["detail"] !=null)
			{
				string playVideo = jd["detail"][0]["videoUrl"].ToString();
				PlayVideo(playVideo);

				//question Message
				QuestionInfo1 info = new QuestionInfo1();
				for(int i=0;i<jd["detail"][0]["Question"].Count;i++)
				{
					info.question.Add(jd["detail"][0]["Question"][i]["question"].ToString());
					info.answer_A.Add(jd["detail"][0]["Question"][i]["answerA"].ToString());
					info.answer_B.Add(jd["detail"][0]["Question"][i]["answerB"].ToString());
					info.answer_C.Add(jd["detail"][0]["Question"][i]["answerC"].ToString());
					info.answer_D.Add(jd["detail"][0]["Question"][i]["answerD"].ToString());
					info.answers.Add(jd["detail"][0]["Question"][i]["answers"].ToString());
					info.answerEx.Add(jd["detail"][0]["Question"][i]["answerEx"].ToString());
					// int.Parse throws if isImage is not an integer string, which stops the rest
					// of the load.
					info.isImage.Add(int.Parse(jd["detail"][0]["Question"][i]["isImage"].ToString()));
					// Image URLs are appended only when the flag is zero or more.
					if(info.isImage[i] >= 0)
					{
						if(jd["detail"][0]["Question"][i]["Img01"].ToString()!=null)
						{
							info.Img_0.Add(jd["detail"][0]["Question"][i]["Img01"].ToString());
						}else{
							info.Img_0.Add("0");
						}
						if(jd["detail"][0]["Question"][i]["Img02"].ToString()!=null)
						{
							info.Img_1.Add(jd["detail"][0]["Question"][i]["Img02"].ToString());
						}else{
							info.Img_1.Add("0");
						}
						if(jd["detail"][0]["Question"][i]["Img03"].ToString()!=null)
						{
							info.Img_2.Add(jd["detail"][0]["Question"][i]["Img03"].ToString());
						}else{
							info.Img_2.Add("0");
						}
						if(jd["detail"][0]["Question"][i]["Img04"].ToString()!=null)
						{
							info.Img_3.Add(jd["detail"][0]["Question"][i]["Img04"].ToString());
						}else{
							info.Img_3.Add("0");
						}
					}
					if(jd["detail"][0]["Question"][i]["answerbymein"].ToString()!=null)
					{
						info.answerbymein.Add(jd["detail"][0]["Question"][i]["answerbymein"].ToString());
					}else{
						info.answerbymein.Add("0");
					}
					questionInfo.Add(info);
					Debuger.Log(questionInfo.Count);
				}
			}
		}else{
			Debuger.Log(jd["description"].ToString());
		}
	}

	void ShowQuestionPanel()
	{

	}


	/// <summary>
	/// Only indexes 0 to 3 start a request, each to GameData.TheoryVideo with the index appended;
	/// any other value does nothing.
	/// </summary>
	public void Initialization(int i)
	{
		//Start To Get something
		switch(i)
		{
		case 0:
			StartCoroutine(GetVideo(GameData.TheoryVideo+i));
			break;
		case 1:
			StartCoroutine(GetVideo(GameData.TheoryVideo+i));
			break;
		case 2:
			StartCoroutine(GetVideo(GameData.TheoryVideo+i));
			break;
		case 3:
			StartCoroutine(GetVideo(GameData.TheoryVideo+i));
			break;
		}
	}

		IEnumerator GetVideo(string url)
		{
				WWW www = new WWW (url);
				yield return www;
				while (!www.isDone) {
						yield return new WaitForEndOfFrame ();
				}
				if (www.error != null) {
						Debuger.LogError ("Error:" + www.error);
				} else {
						Debuger.Log ("服务器成功返回:" + www.text);
						JsonData jd = JsonMapper.ToObject (www.text);
						if (jd ["code"].ToString ().Equals ("200")) {
								if (jd ["detail"] != null) {
						// Only the detail object's videoUrl is acted on; it is handed to
						// PlayVideo.
						if (jd ["detail"] ["videoUrl"].ToString () != null) {
											string videoUrl = jd ["detail"] ["videoUrl"].ToString ();
												PlayVideo (videoUrl);
										}


										List<QuestionInfo1> questionInfo = new List<QuestionInfo1> ();

										for (int i = 0; i < jd ["detail"] ["Question"].Count; i++) {
												QuestionInfo1 Info = new QuestionInfo1 ();
										}
								}

						} else {
								Debuger.Log (jd ["description"].ToString ());
						}
				}
		}
	
		void PlayVideo(string url)
		{
			// The file name is set on the player component first, and Load and Play then use the
			// same URL.
			playImage.GetComponent<MediaPlayerCtrl>().m_strFileName = url;
			playImage.GetComponent<MediaPlayerCtrl>().Load(url);
			playImage.GetComponent<MediaPlayerCtrl>().Play();
		}
		public void ClickToBack()
		{
			// Shows the home page before hiding this panel.
			Panel_MucHomePage.SetActive(true);
			this.gameObject.SetActive(false);
		}

}
