/*
 * Fills one review card for a quiz question held in UIPanelMusicTheory.questionInfo. RefreshUI
 * stores the question index in num, which every helper then reads to pick the same entry, so it
 * must run before the helpers. It picks one of two answer layouts by how many correct letters
 * there are and shows or loads up to four images. It then colours the option labels so recorded
 * letters show red and correct letters show green.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMissQuestionItem : MonoBehaviour
{
		public UIPanelMusicTheory UImusicTheory;

		public Text questionText;

		public Transform AnswerPanel01;
		public Text answer_A01;
		public Text answer_B01;
		public Text answer_C01;
		public Text answer_D01;

		public Transform AnswerPanel02;
		public Text answer_A02;
		public Text answer_B02;
		public Text answer_C02;
		public Text answer_D02;

		public Transform ImagePanel;
		public Image Img_0;
		public Image Img_1;
		public Image Img_2;
		public Image Img_3;


		/// <summary>
		/// Letters recorded for the question from answerbymein; GetColor colours each one red.
		/// </summary>
		private string answerString;
		/// <summary>
		/// Correct answer letters; more than one letter selects AnswerPanel02 in both RefreshUI and
		/// GetColor.
		/// </summary>
		private char[] ans;
		private int isImg;
		private int num;

		public void RefreshUI (int quesNum)
		{
				num = quesNum;
				// Both the outer list and the inner lists are indexed by num, because LoadMessage
				// adds the same QuestionInfo1 once per question, so entry num holds every question
				// and its lists line up by index.
				ans = UImusicTheory.questionInfo [num].answers [num].ToCharArray ();
				questionText.text = UImusicTheory.questionInfo [num].question [num].ToString ();
				// Child 0 of child 0 must carry a Text, which gets the same string as the label;
				// each option label below follows the same pattern.
				questionText.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = questionText.text;
				answerString = UImusicTheory.questionInfo [num].answerbymein [num].ToString ();
				// For example, answers "AC" gives two letters, so the multi-answer panel is shown
				// and the single-answer one is hidden.
				if (ans.Length > 1) {
						AnswerPanel02.gameObject.SetActive (true);
						AnswerPanel01.gameObject.SetActive (false);
						ShowQuestion02 ();
				} else {
						AnswerPanel01.gameObject.SetActive (true);
						AnswerPanel02.gameObject.SetActive (false);
						ShowQuestion01 ();
				}
				//judge the Image include in question
				isImg = int.Parse (UImusicTheory.questionInfo [num].isImage [num].ToString ());
				// A flag above zero hides the image panel; zero or a negative value shows it and
				// starts loading.
				if (isImg > 0) {
						ImagePanel.gameObject.SetActive (false);
				} else {
						ImagePanel.gameObject.SetActive (true);
						ShowImage ();
				}

				// Runs after the layout choice because it reads ans to decide which panel's labels
				// to colour.
				GetColor ();
		}

		/// <summary>
		/// Show the Question which have one item.
		/// </summary>
		void ShowQuestion01 ()
		{
				answer_A01.text = UImusicTheory.questionInfo [num].answer_A [num].ToString ();
				answer_A01.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_A01.text;
				answer_B01.text = UImusicTheory.questionInfo [num].answer_B [num].ToString ();
				answer_B01.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_B01.text;
				answer_C01.text = UImusicTheory.questionInfo [num].answer_C [num].ToString ();
				answer_C01.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_C01.text;
				answer_D01.text = UImusicTheory.questionInfo [num].answer_D [num].ToString ();
				answer_D01.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_D01.text;
		}

		/// <summary>
		/// Show the Question which have two item.
		/// </summary>
		void ShowQuestion02 ()
		{
				answer_A02.text = UImusicTheory.questionInfo [num].answer_A [num].ToString ();
				answer_A02.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_A02.text;
				answer_B02.text = UImusicTheory.questionInfo [num].answer_B [num].ToString ();
				answer_B02.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_B02.text;
				answer_C02.text = UImusicTheory.questionInfo [num].answer_C [num].ToString ();
				answer_C02.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_C02.text;
				answer_D02.text = UImusicTheory.questionInfo [num].answer_D [num].ToString ();
				answer_D02.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = answer_D02.text;
		}

		/// <summary>
		/// If the question need to show the Image.
		/// </summary>
		void ShowImage ()
		{
				// The four image URLs for the question are downloaded one after another in a
				// single coroutine.
				string url_0 = UImusicTheory.questionInfo [num].Img_0 [num].ToString ();
				string url_1 = UImusicTheory.questionInfo [num].Img_1 [num].ToString ();
				string url_2 = UImusicTheory.questionInfo [num].Img_2 [num].ToString ();
				string url_3 = UImusicTheory.questionInfo [num].Img_3 [num].ToString ();
				StartCoroutine (WWWImage (url_0, url_1, url_2, url_3));
		}

		/// <summary>
		/// Each request is waited for in turn and is still made when its URL is "0" or
		/// GameData.InterQZ; only the sprite assignment is skipped for those values.
		/// </summary>
		IEnumerator WWWImage (string url0, string url1, string url2, string url3)
		{
				WWW w0 = new WWW (url0);
				yield return w0;
				if (w0.isDone) {
						if (url0 != GameData.InterQZ && url0 != "0") {
								Texture2D tex = w0.texture;
								// The sprite covers the whole texture, with its pivot at the
								// bottom-left corner.
								Img_0.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
						} else {
								Debuger.Log ("无图片！");
						}
				} else {
						Debuger.Log ("Loading..");
				}

				WWW w1 = new WWW (url1);
				yield return w1;
				if (w1.isDone) {
						if (url1 != GameData.InterQZ && url1 != "0") {
								Texture2D tex = w1.texture;
								Img_1.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
						} else {
								Debuger.Log ("无图片！");
						}
				} else {
						Debuger.Log ("Loading..");
				}

				WWW w2 = new WWW (url2);
				yield return w2;
				if (w2.isDone) {
						if (url2 != GameData.InterQZ && url2 != "0") {
								Texture2D tex = w2.texture;
								Img_2.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
						} else {
								Debuger.Log ("无图片！");
						}
				} else {
						Debuger.Log ("Loading..");
				}

				WWW w3 = new WWW (url3);
				yield return w3;
				if (w3.isDone) {
						if (url3 != GameData.InterQZ && url3 != "0") {
								Texture2D tex = w3.texture;
								Img_3.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
						} else {
								Debuger.Log ("无图片！");
						}
				} else {
						Debuger.Log ("Loading..");
				}

		}

		/// <summary>
		/// Color of ans.
		/// </summary>
		void GetColor ()
		{
				// Red pass: each recorded letter is compared with the names of the panel's
				// children, so a child named "B" matches letter B. Both panels are walked with
				// AnswerPanel01's child count, so they must have the same number of children, each
				// with an "Image" child whose first child holds a Text.
				for (int i = 0; i < answerString.Length; i++) {
						for (int j = 0; j < AnswerPanel01.childCount; j++) {
								if (ans.Length > 1) {
										if (answerString [i].ToString ().Equals (AnswerPanel02.GetChild (j).gameObject.name.ToString ())) {
												AnswerPanel02.GetChild (j).FindChild ("Image").GetChild (0).GetComponent<Text> ().color = Color.red;
										}
								} else {
										if (answerString [i].ToString ().Equals (AnswerPanel01.GetChild (j).gameObject.name.ToString ())) {
												AnswerPanel01.GetChild (j).FindChild ("Image").GetChild (0).GetComponent<Text> ().color = Color.red;
										}
								}
						}
				}

				// The green pass runs second, so a letter that is both recorded and correct ends
				// up green. Example: answers "AC" and recorded "AB" leave A green, B red and C
				// green.
				for (int m = 0; m < ans.Length; m++) {
						for (int n = 0; n < AnswerPanel01.childCount; n++) {
								if (ans.Length > 1) {
										if (ans [m].ToString ().Equals (AnswerPanel02.GetChild (n).gameObject.name.ToString ())) {
												AnswerPanel02.GetChild (n).FindChild ("Image").GetChild (0).GetComponent<Text> ().color = Color.green;
										}
								} else {
										if (ans [m].ToString ().Equals (AnswerPanel01.GetChild (n).gameObject.name.ToString ())) {
												AnswerPanel01.GetChild (n).FindChild ("Image").GetChild (0).GetComponent<Text> ().color = Color.green;
										}
								}
						}
				}
		}
}
