/*
 * Loads every asset under the Resources Sound folder at start, gives each one its own child
 * AudioSource in load order, and plays or stops one by list position; the note number passed in
 * must be below the clip count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	string filePath;
	object[] list;
	public static SoundManager _instance;
	//装载着所有资源
	public List<AudioSource> ASs = new List<AudioSource>();
	void Start()
	{
		_instance = this;
		filePath = Application.dataPath + "/Sound";
		list = Resources.LoadAll("Sound");
		for (int i = 0; i < list.Length; i++)
		{
			GameObject obj = new GameObject("Clip" + i);
			obj.transform.SetParent(transform);
			obj.AddComponent<AudioSource>();
			obj.GetComponent<AudioSource>().clip = list[i] as AudioClip;  //对本身资源引用到场景上
			obj.GetComponent<AudioSource>().volume = 1;
			ASs.Add(obj.GetComponent<AudioSource>());	//加载列表
		}
	}
	public void PlaySoundByNoteNum(int NoteNum)
    {
		Debuger.Log("Play:" + NoteNum);
		  ASs[NoteNum].Play();
	}
    public void StopSound(int NoteNum)
    {
		ASs[NoteNum].Stop();
	}
}
