/*
 * Fades a prompt out and hides it. Start stores the initial colours, and Update fades Bg and Label
 * after one second. After three seconds it restores the colours, resets the timer and deactivates
 * the object so it reappears at full colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {
    public Image Bg;//提示信息背景
    public Text Label;//提示信息文字
    private float _time;//显示时间
    private Color bgColor;//保存默认的图片颜色
    private Color LabelColor;//保存默认的文字颜色
	// Use this for initialization
	void Start () {
        bgColor = Bg.color;
        LabelColor = Label.color;
	}
	
	// Update is called once per frame
	void Update () {
        //当显示时间超过3秒时恢复默认的颜色然后重置时间计数，关闭相应物体的激活
        if (_time>3f)
        {
            Bg.color = bgColor;
            Label.color = LabelColor;
            _time = 0f;
            gameObject.SetActive(false);
        }
        _time +=Time.deltaTime;
        //当显示超过1秒颜色开始慢慢降低直到透明
        if (_time>1f)
        {
            // 1f / (2f / deltaTime) equals deltaTime / 2, so alpha falls by 1 over two seconds,
            // about 0.0083 per frame at 60 fps.
            Bg.color = new Color(Bg.color.r, Bg.color.g, Bg.color.b, Bg.color.a - 1f / (2f / Time.deltaTime));
            Label.color = new Color(Label.color.r, Label.color.g, Label.color.b, Label.color.a - 1f/(2f/Time.deltaTime));
        }
	}
}
