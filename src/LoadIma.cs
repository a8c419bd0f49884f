/*
 * Downloads an image from the given URL in a coroutine, then shows it on the assigned Image as a
 * sprite that covers the whole texture with a bottom-left pivot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadIma : MonoBehaviour {

    public Image ima;

	void Start () {
	
	}
        public IEnumerator LoadImage(string url)
    {
        WWW w = new WWW(url);//实例化一个WWW
        yield return w;//返回WWW对象
        while (w.isDone == false)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.isDone) { 
            Texture2D tex = w.texture;
            ima.sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height) , Vector2.zero);
         
        }

    }
}
