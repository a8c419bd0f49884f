/*
 * Lays out a vertical looping list in which each item's v, taken modulo 1, sets its position,
 * opacity and scale, with 0.5 at the centre. Awake collects items from direct children only.
 * Refresh spreads the items evenly from the centre. Dragging shifts every item by the same
 * fraction of one cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// 竖向循环滚动列表：子物体上的 UI_Control_ScrollFlow_Item 按 v 值（0-1 循环）排布，
/// 中间的最大最不透明，拖拽时所有项目一起移动。
/// </summary>
public class UI_Control_ScrollFlow : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// 一个循环的高度
    /// </summary>
    public float Height = 600;
    public float MaxScale = 1f;
    public float MinScale = 0.5f;

    public List<UI_Control_ScrollFlow_Item> Items = new List<UI_Control_ScrollFlow_Item>();

    void Awake()
    {
        Items.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            UI_Control_ScrollFlow_Item item = transform.GetChild(i).GetComponent<UI_Control_ScrollFlow_Item>();
            if (item != null)
            {
                item.Init(this);
                Items.Add(item);
            }
        }
    }

    /// <summary>
    /// 按顺序重新排布，第一项在中间
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // With four items, v is 0.5, 0.75, 1.0 and 1.25, which wrap to 0.5, 0.75, 0 and 0.25.
            Items[i].v = 0.5f + (float)i / Items.Count;
            Items[i].Refresh();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // With Height 600, a 60-pixel vertical drag passes 0.1 to every item.
            Items[i].Drag(eventData.delta.y / Height);
        }
    }

    public float GetPosition(float v)
    {
        return (0.5f - Mathf.Repeat(v, 1f)) * Height;
    }

    public float GetAlpha(float v)
    {
        // With the defaults, v 0.75 gives alpha 0.5, scale 0.75 and position -150.
        return 1f - Mathf.Abs(Mathf.Repeat(v, 1f) - 0.5f) * 2f;
    }

    public float GetScale(float v)
    {
        return Mathf.Lerp(MinScale, MaxScale, GetAlpha(v));
    }
}
