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
	static int selectAllFrame = -1;//全选生效的帧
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
			if(selectAllFrame < 0) selectAllFrame = Time.frameCount;
			if(!toggle_Select.isOn)
			{
				toggle_Select.isOn = true;
			}else if(Time.frameCount > selectAllFrame)
			{
				// isSelectAll is cleared by an item already on in a later frame than the one it
				// was first seen in, so every item has had its turn with it.
				isSelectAll = false;
				selectAllFrame = -1;
			}
		}


	}
}
