using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the name label for one Wi-Fi list entry.
/// </summary>
public class WifiItem : MonoBehaviour {
    public Text text_Name;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
