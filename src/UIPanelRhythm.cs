/*
 * Back button: shows the music home page and hides this panel.
 */
using UnityEngine;

public class UIPanelRhythm : MonoBehaviour {
	public GameObject Panel_MucHomePage;
	void Start () {
	
	}
	public void ClickToBack()
	{
			Panel_MucHomePage.SetActive(true);
			this.gameObject.SetActive(false);
	}
}
