/*
 * Watches a ScrollRect's content position every frame. Once the content has stayed past its upper
 * scroll limit by more than minOutRangeOffset for longer than minOutRangeDuration, it raises
 * requestMoreContensEvent once. It re-arms only after the content returns within range. The limit
 * comes from the static CheckAnchorPositionRange, which uses viewport and content sizes, anchors
 * and pivot. Separately, it fades an optional CanvasGroup out after ResetAutoHideTimeLeft starts a
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//用于对ScrollRect的范围控制
//ScrollRect在Content的Positon处于过大的值时，将导致ScrollBar显示不正常
//本脚本的作用就是控制Content的Position的取值
//本脚本挂载到ScrollRect上
public class ScrollRectAdjust : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform scrollRectRectTransform;
    public RectTransform contentRectTransform;

    //将事件绑定在此
    public UnityEvent requestMoreContensEvent = new UnityEvent();
    /// <summary>
    /// Set when the event fires and cleared only when the content is back in range, so the event
    /// fires at most once per excursion.
    /// </summary>
    bool hasSendEvent = false;

    //位置范围设置
    [Header("Position Range")]
    public bool inOutRangeState;
    /// <summary>
    /// Seconds the content must stay out of range before the event fires.
    /// </summary>
    public float minOutRangeDuration = 0.5f;
    /// <summary>
    /// Distance past range.y that counts as out of range.
    /// </summary>
    public float minOutRangeOffset = 10;

    /// <summary>
    /// Unscaled seconds spent out of range so far, reset to 0 on return.
    /// </summary>
    private float currentOutRangeRangeTime = 0;
    /// <summary>
    /// Countdown for the scrollbar fade. At 0 or below, CheckAutoHideScrollBar does nothing until
    /// ResetAutoHideTimeLeft refills it.
    /// </summary>
    private float autoHideScrollIntervalTimeLeft = 0;

    private Vector2 scrollRectSize = Vector2.zero;
    private Vector2 contentSize = Vector2.zero;
    private Vector2 contentSizeOffset = Vector2.zero;

    [SerializeField]
    private Vector2 contentHorizontalPositionRange = Vector2.zero;
    [SerializeField]
    private Vector2 contentVerticalPositionRange = Vector2.zero;
    [SerializeField]
    private Vector2 currentContentPosition = Vector2.zero;
    private Vector2 anchorPositionOffset = Vector2.zero;
    private Vector2 pivotPositionOffset = Vector2.zero;

    //自动隐藏ScrollBar
    [SerializeField]
    private CanvasGroup autoHideScrollbarCanvasGroup;
    // 淡出效果的持续时间
    [Header("Auto Hide Scroll Bar")]
    [SerializeField]
    private float autoHideFadeTime = 1.0f;
    // 自动隐藏的时间间隔
    [SerializeField]
    private float autoHideScrollInterval = 5.0f;

    //控制方法
    //触发请求更多事件
    public void InvokeRequestMoreContensEvent()
    {
        hasSendEvent = true;
        requestMoreContensEvent.Invoke();
    }

    //重置隐藏
    public void ResetAutoHideTimeLeft()
    {
        autoHideScrollIntervalTimeLeft = autoHideScrollInterval;
    }

    //将会在程序这些操作所后执行
    //挂载到物体上
    //[重置]
    public void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset, which fills the
        // references automatically.
        GetItems();
    }

    //按下Context菜单所执行的方法
    [ContextMenu("GetItems")]
    void GetItems()
    {
        if (scrollRect == null)
        {
            scrollRect = this.gameObject.GetComponent<ScrollRect>();
        }
        if (scrollRect != null)
        {
            // If either transform is missing, both are replaced from scrollRect.
            if (scrollRectRectTransform == null || contentRectTransform == null)
            {
                scrollRectRectTransform = scrollRect.GetComponent<RectTransform>();
                contentRectTransform = scrollRect.content;
            }
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CheckAutoHideScrollBar();
        //没有赋值就会跳过
        //赋值前需要确认
        if (scrollRect == null)
        {
            // The fade check above runs first, so fading still works without a ScrollRect.
            return;
        }
        currentContentPosition = scrollRect.content.anchoredPosition;
        inOutRangeState = CheckOutRange();
        if (inOutRangeState)
        {
            // Unscaled time keeps the timer running while timeScale is 0.
            currentOutRangeRangeTime += Time.unscaledDeltaTime;
            //如果还没有发动过请求事件
            if (!hasSendEvent && currentOutRangeRangeTime > minOutRangeDuration)
            {
                // This sets hasSendEvent, which blocks repeats until the content comes back in
                // range.
                InvokeRequestMoreContensEvent();
            }
        }
        else
        {
            // Returning within range re-arms the event and restarts the timer.
            hasSendEvent = false;
            currentOutRangeRangeTime = 0;
        }
    }

    //自动隐藏滚动条控制
    void CheckAutoHideScrollBar()
    {
        if (autoHideScrollbarCanvasGroup != null && autoHideScrollIntervalTimeLeft > 0f)
        {
            this.autoHideScrollIntervalTimeLeft -= Time.unscaledDeltaTime;

            // Example: interval 5 and fade 1. Alpha stays 1 for the first 4 seconds, then eases to
            // 0 over the last second; with 0.5 seconds left it is 0.5. The final step clamps to 0,
            // after which the block stops running.
            if (this.autoHideScrollIntervalTimeLeft > this.autoHideFadeTime)
            {
                this.autoHideScrollbarCanvasGroup.alpha = 1.0f;
            }
            else if (this.autoHideFadeTime <= 0)
            {
                this.autoHideScrollbarCanvasGroup.alpha = 0.0f;
            }
            else
            {
                this.autoHideScrollbarCanvasGroup.alpha = Mathf.Lerp(0.0f, 1.0f, Mathf.Max(0.0f, this.autoHideScrollIntervalTimeLeft / this.autoHideFadeTime));
            }
        }
    }

    //检查并控制位置
    public bool CheckOutRange()
    {
        bool re = false;
        // Both RectTransforms must be assigned, because Update checks only scrollRect.
        scrollRectSize = scrollRectRectTransform.rect.size;
        contentSize = contentRectTransform.rect.size;
        contentSizeOffset = contentSize - scrollRectSize;
        currentContentPosition = scrollRect.content.anchoredPosition;
        //先检查横向
        //在检查纵向
        if (scrollRect.horizontal)
        {
            // Either axis being out of range is enough to return true.
            if (CheckAnchorPositionRange(ref contentHorizontalPositionRange, ref contentSizeOffset.x, ref anchorPositionOffset.x, ref pivotPositionOffset.x, currentContentPosition.x,
                minOutRangeOffset, scrollRectSize.x, contentSize.x, contentRectTransform.anchorMin.x, contentRectTransform.anchorMax.x, contentRectTransform.pivot.x))
            {
                re = true;
            }
        }
        if (scrollRect.vertical)
        {
            if (CheckAnchorPositionRange(ref contentVerticalPositionRange, ref contentSizeOffset.y, ref anchorPositionOffset.y, ref pivotPositionOffset.y, currentContentPosition.y,
                minOutRangeOffset, scrollRectSize.y, contentSize.y, contentRectTransform.anchorMin.y, contentRectTransform.anchorMax.y, contentRectTransform.pivot.y))
            {
                re = true;
            }
        }
        return re;
    }
    //按照正方向来计算
    public static bool CheckAnchorPositionRange(ref Vector2 range, ref float freeMoveSizeOffset, ref float anchorPositionOffset, ref float pivotPositionOffset, float currentPosition,
        float maxOffset, float scrollRectSizeValue, float contentSizeValue, float contentAnchorMin, float contentAnchorMax, float contentPivot)
    {
        // The free travel is how far the content exceeds the viewport, floored at 0 when the
        // content is smaller.
        freeMoveSizeOffset = contentSizeValue - scrollRectSizeValue;
        if (freeMoveSizeOffset < 0)
        {
            freeMoveSizeOffset = 0;
        }
        // The range starts centred on zero, then the anchor and pivot shift below moves it to
        // anchoredPosition space.
        range.x = -freeMoveSizeOffset / 2f;
        range.y = freeMoveSizeOffset / 2f;
        // Example for the vertical axis: viewport 400, content 1000, anchors 1 and pivot 1. Free
        // travel is 600, so the range is −300..300. The anchor shift is 400 × (0 + 1 × (0.5 − 1))
        // = −200. The pivot shift is 1000 × 0.5 = 500. The range becomes 0..600.
        anchorPositionOffset = scrollRectSizeValue * ((1 - contentPivot) * (0.5f - contentAnchorMin) + contentPivot * (0.5f - contentAnchorMax));
        pivotPositionOffset = contentSizeValue * (contentPivot - 0.5f);
        range += Vector2.one * (anchorPositionOffset + pivotPositionOffset);
        // Only overshooting range.y counts. In the example above, a y above 610 with maxOffset 10
        // returns true, and positions below range.x return false.
        return currentPosition - range.y > maxOffset;
    }
}
