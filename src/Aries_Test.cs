using UnityEngine;

public class Aries_Test : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each J press calls StartLink again, and nothing here checks for a link already running.
		if (Input.GetKeyDown (KeyCode.J))
		{
			PianoWifiLink.StartLink ();
		}
	}
}
