/*
 * One entry of a scroll-flow list that stores a single scalar v. Drag adds a delta to v, and
 * Refresh asks the parent for the y position, alpha and scale that match v. Init must run before
 * Drag or Refresh, because rect and parent are only set there.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Control_ScrollFlow_Item : MonoBehaviour {

    private UI_Control_ScrollFlow parent;

    [HideInInspector]
    public RectTransform rect;

    //可以在Inspecotr上赋值
    /// <summary>
    /// 图片的遮罩
    /// </summary>
    public Image img;
    /// <summary>
    /// 图片的遮罩列表
    /// </summary>
    public List<Image> imgList;
    /// <summary>
    /// 文本列表
    /// </summary>
    public List<Text> txtList;

    //记录坐标位置
    public float v;
    Vector3 p;

    //最终大小
    Vector3 s;
    //记录大小
    public float sv;

    //颜色
    Color color;

    public void Init(UI_Control_ScrollFlow _parent)
    {

        rect = GetComponent<RectTransform>();

        parent = _parent;

        if (img != null)
        {
            // The base color is taken once from img. Refresh keeps its RGB and changes only the
            // alpha.
            color = img.color;
        }

    }

    public void Drag(float value)
    {

        v += value;

        Refresh();
    }


    public void Refresh()
    {

        p = rect.localPosition;
        // Only y comes from the parent, and x and z keep their current local values.
        p.y = parent.GetPosition(v);
        rect.localPosition = p;

        color.a = parent.GetAlpha(v);

        if (img != null)
        {
            img.color = color;
        }

        for (int i = 0; i < imgList.Count; i++)
        {

            // Each image keeps its own RGB, and only the alpha is shared with the mask. imgList
            // and txtList must be non-null because their Count is read.
            imgList[i].color = new Color(imgList[i].color.r, imgList[i].color.g, imgList[i].color.b, color.a);

        }

        for (int i = 0; i < txtList.Count; i++)
        {

            txtList[i].color = new Color(txtList[i].color.r, txtList[i].color.g, txtList[i].color.b, color.a);

        }

        sv = parent.GetScale(v);
        s.x = sv;
        s.y = sv;
        // The same factor scales x and y, while z stays 1. For example, GetScale returning 0.8
        // gives a scale of (0.8, 0.8, 1).
        s.z = 1;

        rect.localScale = s;

    }


}
