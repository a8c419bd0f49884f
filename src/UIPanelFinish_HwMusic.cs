/*
 * Finishes a music or rhythm homework attempt. ShowStar turns the score into zero to three stars,
 * lit one at a time, and ClickToBtn_Finish sends the score to the server for each pressed lesson
 * toggle. UpLoadScore then resets the shared playback and record state in GameData, Manager,
 * Player and PlaySongManager. It also refreshes the home page and closes this panel along with its
 * parent and grandparent.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIPanelFinish_HwMusic : MonoBehaviour {
	public Transform Panel_Star;
	public HomeworkManager hwMag;
	/// <summary>
	/// Set by ShowStar and copied into the upload URL.
	/// </summary>
	public int Score;
	public Transform Tg_Content;
	
	//点亮星星
	public void ShowStar(int _score)
	{
		int i=0;
		Score = _score;
		// Example: 45 falls in the middle band and gives 2 stars; 0 or a negative score gives
		// none, and 70 or more gives 3.
		if(Score>0 && Score<30)
		{
			i=1;
		}else if(Score>=30 &&Score<70)
		{
			i=2;
		}else if(Score>=70)
		{
			i =3;
		}else{
			i=0;
		}
		// All stars are first reset to the unlit sprite so a previous result does not stay lit;
		// Panel_Star needs at least three children.
		for(int j=0;j<Panel_Star.childCount;j++)
		{
			Image star = Panel_Star.GetChild(j).GetComponent<Image>();
			star.sprite = Resources.Load("toumingxingxing",typeof(Sprite)) as Sprite;
		}
        StartCoroutine(StarLight(i,0.5f));
		
	}

    /// <summary>
    /// Lights the first i stars in child order, waiting v seconds before each one, so 2 stars with
    /// v of 0.5 light at 0.5 s and 1.0 s.
    /// </summary>
    IEnumerator StarLight(int i, float v)
    {
        int j = 0;
        while (j < i)
        {
            yield return new WaitForSeconds(v);
            Image star = Panel_Star.GetChild(j).GetComponent<Image>();
            star.sprite = Resources.Load("xingxing", typeof(Sprite)) as Sprite;

            j++;
        }
    }

	//关闭页签
	public void ClickToBtn_Close()
	{
		this.gameObject.SetActive(false);
	}
	
	//完成，上传分数
	public void ClickToBtn_Finish()
	{
			if(GameData.homeworkState == GameData.HomeworkState.Music)
			{
				// Every pressed toggle after the first child gets its own upload; all the URLs are
				// fully built here before any upload resumes.
				for(int i=1;i<Tg_Content.childCount;i++)//i=1,过滤掉第一个Toggle 
				{
					if( Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().isPress)
					{
						// A positive Upload_id_Music means an earlier result exists, so id= is
						// sent to update it; otherwise the request leaves out id.
						if(Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_Music>0)//该作业之前已经做过,执行更新操作
						{
							int fatherID = Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_Music;
							StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult + "id=" + fatherID
																			+ "&sid=" + GameData.StudentMessage.ID
																			+ "&part_id=" + hwMag.id_Music
																			+"&score="+Score
																			+"&play_record="+ GameData.Str_Record 
																			+"&error_flag=" + GameData.Str_Misstake
																			+ "&s_yingao=" + Manager._instance.Score_Pitch
																			+ "&s_jieou=" + Manager._instance.Score_Rhythm
																			+ "&s_shizhi=" + Manager._instance.Score_Timer
																			));
							
						}else{
							StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult 
																			+ "sid=" + GameData.StudentMessage.ID
																			+ "&part_id=" + hwMag.id_Music
																			+"&score="+Score
																			+"&play_record="+ GameData.Str_Record 
																			+"&error_flag=" + GameData.Str_Misstake
																			+ "&s_yingao=" + Manager._instance.Score_Pitch
																			+ "&s_jieou=" + Manager._instance.Score_Rhythm
																			+ "&s_shizhi=" + Manager._instance.Score_Timer
																			));
						}
					}
				}
			}
			
			// Same flow for rhythm homework, using the rhythm ids and leaving out the s_yingao
			// value.
			if(GameData.homeworkState == GameData.HomeworkState.Rhythm)
			{
				for(int i=1;i<Tg_Content.childCount;i++)//i=1,过滤掉第一个Toggle 
				{
					if( Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().isPress)
					{
						if(Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_Rhythm>0)
						{
							int fatherID = Tg_Content.GetChild(i).GetComponent<Tg_LessonItem>().Upload_id_Rhythm;
							StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult + "id=" + fatherID
																			+ "&sid=" + GameData.StudentMessage.ID
																			+ "&part_id=" + hwMag.id_Rhythm 
																			+"&score="+Score
																			+"&play_record="+ GameData.Str_Record
																			+"&error_flag=" + GameData.Str_Misstake 
																			+ "&s_jieou=" + Manager._instance.Score_Rhythm
																			+ "&s_shizhi=" + Manager._instance.Score_Timer
																			));
							
						}else{
							StartCoroutine(UpLoadScore(GameData.UploadOrUpdateStuResult + "sid=" + GameData.StudentMessage.ID
																			+ "&part_id=" + hwMag.id_Rhythm 
																			+"&score="+Score
																			+"&play_record="+ GameData.Str_Record
																			+"&error_flag=" + GameData.Str_Misstake 
																			+ "&s_jieou=" + Manager._instance.Score_Rhythm
																			+ "&s_shizhi=" + Manager._instance.Score_Timer
																			));
						}
					}
				}
			}
		}
		
	
	IEnumerator UpLoadScore(string url)
	{
		WWW w = new WWW(url);
		Debuger.Log(url);
		yield return w;
		// The reset below runs whether or not the server accepts the score.
		if(w.error != null)
		{
			Debuger.Log("错误:"+w.error);
		}else{
			Debuger.Log("服务器成功返回:"+w.text);
			// A body that LitJson cannot parse throws here and ends the coroutine before the
			// reset.
			JsonData jd = JsonMapper.ToObject(w.text);
			if(jd["code"].ToString().Equals("200"))
			{
				Debuger.Log("上传成功");
			}else{
				Debuger.LogError(jd["description"].ToString());
			}
		}
		Player._instance.Clear();
		PlaySongManager._instance.DesSign();
		GameData.Str_Record = string.Empty;
		GameData.Str_Misstake = string.Empty;
		Manager.times_JL = 0;
		hwMag.Panel_MusHomePage.GetComponent<UIHomePage>().Refeash();
		if (GameData.homeworkState == GameData.HomeworkState.Rhythm
			&& Application.platform == RuntimePlatform.Android) {
			USBData.PercussionOFF ();
		}
		// Deactivating this object also stops any other UpLoadScore coroutine still waiting on it.
		this.gameObject.SetActive(false);

		//关闭曲目选择页面
		this.transform.parent.gameObject.SetActive(false);

		//关闭视频页面
		this.transform.parent.parent.gameObject.SetActive(false);
     }
}
