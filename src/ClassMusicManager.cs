/*
 * Shows MusHomePage every time this object is enabled.
 */
using UnityEngine;

public class ClassMusicManager : MonoBehaviour {
    public Transform MusHomePage;
	void OnEnable() {
        MusHomePage.gameObject.SetActive(true);
		
	}
}
