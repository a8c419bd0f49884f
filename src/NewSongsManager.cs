/*
 * Back button for the new-songs panel: it shows the home page and hides the new-songs panel.
 */
using UnityEngine;

public class NewSongsManager : MonoBehaviour {

	public Transform panel_HomePage;
	public Transform panel_NewSongs;

	void Start () 
	{
	
	}
					
	public void OnBtn_NewSongsBackClick()
	{
		panel_HomePage.gameObject.SetActive(true);
		panel_NewSongs.gameObject.SetActive(false);
	}
}
