/*
 * Turns the children of Rects into an auto-advancing carousel. OnEnable records the start
 * positions of Rects and its children, then starts WaitNext. Every 3 seconds WaitNext moves index
 * to the next child, wrapping to 0, and switches on the matching toggle. While isMove is set,
 * Update eases Rects sideways so the chosen child's recorded x sits at the origin. The toggles
 * array needs at least one entry per child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RectControl : MonoBehaviour
{
    /// <summary>
    /// 开关
    /// </summary>
    public Toggle[] toggles;
    /// <summary>
    /// 页面面板的父物体
    /// </summary>
    public Transform Rects;
    /// <summary>
    /// 是否在移动
    /// </summary>
    bool isMove;
    /// <summary>
    /// 页面初始位置
    /// </summary>
    Vector3 startPos;
    /// <summary>
    /// 子物体面板的坐标
    /// </summary>
    Vector3[] startChildPos;
    /// <summary>
    /// 开始滑动位置
    /// </summary>
    float start;
    /// <summary>
    /// 结束滑动位置
    /// </summary>
    float end;
    /// <summary>
    /// 目标页数
    /// </summary>
    int index;
    int page;
    int PR;

    void OnEnable()
    {
        page = 1;
        // Positions are captured on every enable, so the layout must be at rest when the object is
        // enabled.
        startPos = Rects.localPosition;
        startChildPos = new Vector3[Rects.childCount];
        for (int i = 0; i < Rects.childCount; i++)
        {
            startChildPos[i] = Rects.GetChild(i).localPosition;
        }

        // Each enable starts a fresh chain. Deactivating the GameObject stops running coroutines,
        // which ends the previous chain.
        StartCoroutine(WaitNext());
    }

    void Update()
    {
        if (isMove)
        {
            // Moving Rects to the negative of the child's x places that child at the origin. The
            // factor deltaTime × 10 closes a fixed share of the remaining gap each frame, so the
            // motion slows as it arrives.
            Rects.localPosition = new Vector3(Mathf.Lerp(Rects.localPosition.x, -startChildPos[index].x, Time.deltaTime * 10), Rects.localPosition.y, 0);
        }
    }

    /// <summary>
    /// 点击toggle
    /// </summary>
    /// <param name="t"></param>
    public void ToogleOnClick(Toggle t)
    {
        if (t.isOn)
        {
        }
    }

    public IEnumerator WaitNext()
    {
        isMove = true;
        yield return new WaitForSeconds(3);
        isMove = false;
        // index is not reset on enable, so the carousel resumes from the page it last reached.
        index++;
        if (index > Rects.childCount - 1)
        {
            index = 0;
        }
        // The index must be valid in toggles as well as among the children.
        toggles[index].isOn = true;
        isMove = true;
        // The coroutine starts its own successor, so the cycle continues until the object is
        // disabled.
        StartCoroutine(WaitNext());
    }
}
