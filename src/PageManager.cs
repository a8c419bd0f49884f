/*
 * Tracks whether the scroll view on this object is being dragged, and logs its content's local
 * position at start, then its position and size as each drag ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PageManager : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    List<float> pages = new List<float>();
    int currentPageIndex = -1;

    ScrollRect rect;
    bool isDrag;
    void Start()
    {
        // Without a ScrollRect on this object, both logs fail.
        rect = transform.GetComponent<ScrollRect>();
        Debuger.Log(rect.content.localPosition);
    }

    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        Debuger.Log(" pos:" + rect.content.localPosition + " size:" + rect.content.sizeDelta);
    }
}
