using UnityEngine;
using UnityEngine.UI;

public class MySongItem : MonoBehaviour {

	public Transform panel_Toggle;
	public Toggle toggle_Select;

	public Text	text_Name;
	public Text text_Author;

	public  int diff; //难度
    public  int grade; //评价

	public static bool isSelectAll=false;
	public static bool isUnderEditor=false;

	public bool isUploaded = false;

	void Start () 
	{
	
	}

	/// <summary>
	/// Follows the shared static flags every frame, so changing them affects all song items at
	/// once.
	/// </summary>
	void Update () 
	{
		if(isUnderEditor)
		{
			if(!panel_Toggle.gameObject.activeSelf)
				panel_Toggle.gameObject.SetActive(true);
		}else
		{
			if(panel_Toggle.gameObject.activeSelf)
			{
				panel_Toggle.gameObject.SetActive(false);
				// Leaving edit mode clears the selection so no hidden toggle stays on.
				toggle_Select.isOn = false;
			}
		}

		if(isSelectAll)
		{
			if(!toggle_Select.isOn)
			{
				toggle_Select.isOn = true;
			}else
			{
				// isSelectAll is cleared by the first item that is already on, so items later in
				// the update order may not get selected.
				isSelectAll = false;
			}
		}


	}
}
