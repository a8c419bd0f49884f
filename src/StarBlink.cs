/*
 * While isPlay is true, animates a star each frame with DOTween. When Gradient's alpha is exactly
 * 0, it snaps back to scale 0.8 and full alpha, then grows to 1.2 while fading out over
 * gradientSpeed. Blink1 and Blink2 cross-fade over blinkSpeed. When isPlay is false, it hides
 * Gradient and swaps the Play child for the Wait child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class StarBlink : MonoBehaviour {
    public bool isPlay;
    public Image Blink1;
    public Image Blink2;
    public float blinkSpeed;
    public float gradientSpeed;
    public Image Gradient;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (isPlay)
        {
            //播放时灵光亮起
            Gradient.gameObject.SetActive(true);
            //渐变过程每次还原
            if (Gradient.color.a == 0)
            {
                // Tweens with zero duration snap to their end values, resetting the pulse at once.
                Gradient.transform.DOScale(0.8f, 0f);
                Gradient.DOColor(new Color(1,1,1,1), 0f);

            }
            //渐变过程
            else if (Gradient.color.a == 1)
            {
                // A new tween starts only when alpha is exactly 0 or 1, the end values a finished
                // tween leaves.
                Gradient.transform.DOScale(1.2f, gradientSpeed);
                Gradient.DOColor(new Color(1, 1, 1,0), gradientSpeed);

            }

            //Blink效果
            if (Blink1.color.a == 1)
            {
                Blink2.DOColor(new Color(1,1,1,1), blinkSpeed);
                Blink1.DOColor( new Color(1,1,1,0), blinkSpeed);
            }
            // Checked after the block above in the same frame, so only one direction of the
            // cross-fade starts at a time.
            if (Blink1.color.a == 0)
            {
                Blink1.DOColor(new Color(1, 1, 1, 1), blinkSpeed);
                Blink2.DOColor(new Color(1, 1, 1, 0), blinkSpeed);
            }
        }
        else
        {
            //灵光关闭
            Gradient.gameObject.SetActive(false);
            //播放按钮关闭
            transform.FindChild("Play").gameObject.SetActive(false);
            //等待按钮激活
            transform.FindChild("Wait").gameObject.SetActive(true);
        }
	}
   
}
