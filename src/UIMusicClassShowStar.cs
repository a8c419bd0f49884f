/*
 * Shows one homework part's lock overlay and a rating of zero to three stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMusicClassShowStar : MonoBehaviour {
	public Transform Panel_Star;
	public GameObject Panel_Lock;
	public static bool isLock = true;
	
	public void Initaization(bool isLock, int score)
	{
		if(isLock)
		{
			Panel_Lock.SetActive(true);
		}
		else
		{
			Panel_Lock.SetActive(false);
		}
		ShowStar(score);
	}
	public void ShowStar(int _score)
	{
		int count;
		// Scores map as 1 to 29 for one star, 30 to 69 for two and 70 or more for three, with 0 or
		// less giving none, so 45 gives 2. The first count children get the filled sprite and the
		// rest get the transparent one.
		if(_score > 0 && _score < 30 )
		{
			count = 1;
		}else if(_score>= 30 && _score < 70)
		{
			count = 2;
		}
		else if(_score >= 70)
		{
			count = 3;
		}else
		{
			count = 0;
		}
		
		for(int i = 0;i<count;i++)
		{
			Image image = Panel_Star.GetChild(i).GetComponent<Image>();
			image.sprite = Resources.Load("xingxing",typeof(Sprite)) as Sprite;
		}
		for(int i = Panel_Star.childCount;i>count; i--)
		{
			Image image = Panel_Star.GetChild(i-1).GetComponent<Image>();
			image.sprite = Resources.Load("toumingxingxing",typeof(Sprite)) as Sprite;
		}
	}
	public void OpenLock()
	{
		Panel_Lock.SetActive(false);
	}
	
}
