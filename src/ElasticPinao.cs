/*
 * Steps through a sequence of highlighted note images, one correct key press at a time. Update
 * raises fireTime to exactly coolTime and holds it there, which acts as a 0.5 s cooldown between
 * accepted presses. KeysFlash reports each press through StudentClient, hides the current note,
 * and schedules SetPinaoKey to show the next one. RefreshTime resets the sequence to the first
 * note.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElasticPinao : MonoBehaviour {
	public static  ElasticPinao _instance;

	private float fireTime ;
	private float coolTime =0.5f;
	public  Image note_1;
	
	public Image keys_1;

	private int timer=1;

	private Image[] note_1Images;

	private bool isDown=false;

	private Image _note;
	private int shouldclick = 39;

	private int _clickKey =0;

	private int ClickNum=0;
	private int MusicCount=12;
	void Awake()
	{
		_instance=this;
	}
	// Use this for initialization
	void Start () {

		// GetComponentsInChildren includes note_1's own Image at index 0, which is why the
		// sequence starts at index 1.
		note_1Images=note_1.GetComponentsInChildren<Image>();

		ChangePinaoKeys (_clickKey);
	}
	
	// Update is called once per frame
	void Update () {
	    if(fireTime<coolTime)
		{
			fireTime+=Time.deltaTime;
		}
		if(fireTime>coolTime)
		{
			fireTime=coolTime;
		}
	}

	private void ChangePinaoKeys(int clickKey)
	{
		
		KeysFlash(note_1Images,keys_1, clickKey);
	}

	private void KeysFlash(Image[] note, Image keys, int clickKey)
	{
		// The exact equality works because Update clamps fireTime to coolTime. Resetting fireTime
		// to 0 both restarts the cooldown and matches the 0.5 s delay before SetPinaoKey.
		if(clickKey ==shouldclick && fireTime==coolTime)
		{
			isDown=true;
			fireTime =0;
			StudentClient.sendMes (2, "1");
			if(ClickNum<=MusicCount)
			{
				ClickNum++;
				// Sends progress as a fraction. For example, the third accepted press sends 3/12 =
				// 0.25.
				float val =(float)ClickNum/(float)MusicCount;
				StudentClient.sendMes(3,val+"");
			}
			
		}
		else if (clickKey != 0)
		{
			StudentClient.sendMes (2, "0");
			
		}
		if (timer == 1)
		{
			Debuger.Log(note.Length);
			note [timer].enabled = true;
			keys.enabled = true;
			if(Application.platform==RuntimePlatform.OSXEditor)
			{
				USBData.SetLightBright (shouldclick);
			}
			// Only the first step advances timer here; later steps advance it in SetPinaoKey after
			// the Invoke delay.
			timer++;
			isDown=false;
		}
		else if (timer > 1 && timer<note.Length && isDown == true)
		{
			note [timer - 1].enabled = false;
			keys.enabled = false;
			_note =note[timer];
			keys_1 =keys;
			if(Application.platform==RuntimePlatform.OSXEditor)
			{
				USBData.SetLightOut (shouldclick);
			}		
			this.Invoke("SetPinaoKey",0.5f);
			isDown=false;
		}
		else if(timer >=note.Length && isDown == true)
		{
			note [timer - 1].enabled = false;
			keys.enabled = false;
			isDown=false;
			if(Application.platform==RuntimePlatform.OSXEditor)
			{
				USBData.SetLightOut (shouldclick);
			}
			Debuger.Log("Finished");
			// Resetting ClickNum restarts the progress fraction for the next run.
			ClickNum=0;
		}
	}

	void Finished()
	{
		Destroy (this.gameObject);
	}


	void SetPinaoKey()
	{
		_note.enabled=true;
		keys_1.enabled=true;
		if(Application.platform==RuntimePlatform.OSXEditor)
		{
			USBData.SetLightBright (shouldclick);
		}	
		timer++;
	}

	public void perfectPinaoFlash(int clickDown)
	{
		if (fireTime == coolTime)
		{
			ChangePinaoKeys (clickDown);
		} 
	}

	public void RefreshTime()
	{
		if (_note != null)
		{
			_note.enabled = false;
		}
		keys_1.enabled=false;
		if(Application.platform==RuntimePlatform.OSXEditor)
		{
			USBData.SetLightOut (shouldclick);
		}	
		// timer is set back to 1 and key 0 is passed, so the first note is shown again without
		// sending a press message.
		timer=1;
		_clickKey=0;
		ChangePinaoKeys (_clickKey);
	}
}
