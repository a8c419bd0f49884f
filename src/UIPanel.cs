using UnityEngine;

/// <summary>
/// Empty base panel behaviour; Start does nothing.
/// </summary>
public class UIPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
