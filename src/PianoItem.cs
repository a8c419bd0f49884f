using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only carries a name label wired in the inspector.
/// </summary>
public class PianoItem : MonoBehaviour {
    public Text text_Name;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
       
	}
}
