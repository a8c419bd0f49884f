/*
 * Tracks whether a pointer is held on the object: pressing sets isDrag, releasing clears it, and
 * the flag stays true in between.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 挂在进度条上：按下到抬起之间 isDrag 为 true，视频跟随进度条跳转
/// </summary>
public class ClickObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isDrag;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDrag = false;
    }
}
