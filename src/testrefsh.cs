using UnityEngine;

public class testrefsh : MonoBehaviour {
	public UI_Control_ScrollFlow _ScrollFlow;
	// Use this for initialization
	void Start ()
	{
		// Lays out the flow items once at start, before any drag has moved them.
		_ScrollFlow.Refresh();
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
