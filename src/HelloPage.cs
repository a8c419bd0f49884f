/*
 * Shows a three-page horizontal intro that snaps to the nearest page after each drag and keeps a
 * row of toggles in step. Once the flag under key "1" has been stored, later enables skip straight
 * to the login panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HelloPage : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect scrollRect;
    private bool isDragging = false;
    private float targetHorizontalPosition = 0f;
    public Toggle[] toggleArray;
    private float dragStartPosition = 0f;
    private int Page = 0;
    /// <summary>
    /// Normalized horizontal positions of the three pages. Page indexes this array and toggleArray,
    /// so both need at least three entries.
    /// </summary>
    private float[] pageArray = new float[] { 0.0f, 0.5f, 1.0f };
    private int smoothing = 8;
    public GameObject Panel_Login;
    void OnEnable()
    {
        if (PlayerPrefs.GetString("1").Equals("NotFrist"))
        {
            transform.parent.gameObject.SetActive(false);
            Panel_Login.SetActive(true);
        }
    }
    private void Start()
    {
        scrollRect = gameObject.GetComponent<ScrollRect>();
    }
    private void Update()
    {
        if (!isDragging)
        {
            // Eases toward the target every frame. At 60 fps the factor is about 8/60 ≈ 0.13, so
            // each frame closes roughly 13% of the remaining gap.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetHorizontalPosition, Time.deltaTime * smoothing);
        }
    }
    public void OnBeginDrag(PointerEventData eventData) //开始拖拽
    {
        isDragging = true;
        dragStartPosition = scrollRect.horizontalNormalizedPosition;//返回当前滑动节点的位置
    }
    public void OnEndDrag(PointerEventData eventData)//停止拖拽
    {
        isDragging = false;
        // Positive when the position moved toward 0. For example, a start of 0.5 and an end of 0.3
        // give 0.2, which steps Page from 1 to 0. A zero offset keeps the current page.
        float offset = dragStartPosition - scrollRect.horizontalNormalizedPosition;
        if (offset > 0)   //前后滑动方向判断
        {
            if (Page > 0)
            {
                Page--;
            }
        }
        else if (offset < 0)
        {
            if (Page < 2)
            {
                Page++;
            }
        }
        targetHorizontalPosition = pageArray[Page];
        toggleArray[Page].isOn = true;
    }
    public void ClickToTiYan()
    {
        transform.parent.gameObject.SetActive(false);//隐藏父物体
        Panel_Login.SetActive(true);//激活登录界面
        //记录状态
        PlayerPrefs.SetString("1", "NotFrist");
    }
}
