/*
 * Shows a user's profile: RefreshUI writes the text fields, picks a gender icon and downloads the
 * avatar, while RefreshWorksNum counts the entries in AboutMeManager's song list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;

public class UIPersonalMessage : MonoBehaviour
{
		public Text Name;
		public Text Age;
		public Text Description;
		public Text Integral;
		public Text FansNum;
		public Text AttentionNum;
		public Text WorksNum;
		public Text Level;
        public Text Tx_Class;

		public Image Img_Head;
		public Image Img_gender;
	
		void  OnEnable ()
		{
				
		}

		public void RefreshWorksNum ()
		{
				// The first child is not counted, so an empty content shows -1.
				WorksNum.text = (AboutMeManager._instance.MySongListContent.childCount - 1).ToString();
		}

		public void RefreshUI (AboutMeManager.PersonalInfo info)
		{
				Name.text = info.name;
				Age.text = info.age;
				Description.text = info.des;
                Tx_Class.text = info.gname + info.cname;
				// The avatar path is appended to GameData.InterQZ; an empty path leaves the URL
				// equal to InterQZ, which WWWImage requests but does not show.
				StartCoroutine (WWWImage (GameData.InterQZ + info.avatar));
				ShowGender (info.gender);
		}

		void ShowGender (string gender)
		{
				// "1" selects the boy icon; "2" and any other value select the girl icon.
				if (gender.Equals ("1")) {
						Img_gender.sprite = Resources.Load ("boy", typeof(Sprite)) as Sprite;
				} else if (gender.Equals ("2")) {
						Img_gender.sprite = Resources.Load ("girl", typeof(Sprite)) as Sprite;
				} else {
						Img_gender.sprite = Resources.Load ("girl", typeof(Sprite)) as Sprite;
				}
		}

		IEnumerator WWWImage (string url)
		{
				Debuger.Log (url);
				WWW w = new WWW (url);
				yield return w;
				if (!w.isDone) {
						Debuger.Log ("Loding... ");
						yield return new WaitForEndOfFrame ();
				}
				if (w.error != null) {
						Debuger.Log ("error:" + w.error);
				} else {
						if (url != GameData.InterQZ) {
								Texture2D tex = w.texture;
								Img_Head.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
						} else {
								Debuger.Log ("No Picture！");
						}
				}
		}
}
