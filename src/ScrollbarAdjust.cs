/*
 * Replaces a Scrollbar's visible handle with a centre-anchored clone, targetCloneHandle. It also
 * adds a transparent, enlarged area, expandArea, around the track. Both are made in Start from the
 * original handle, whose Image is then hidden. When no drag is active, Update places the clone
 * from scrollbar.value and scrollbar.size. While the pointer is held, the pointer events move the
 * clone to the pointer and clamp it to the track, and Update converts its offset back into
 * scrollbar.value. If any needed reference is missing, the component disables itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//用于更改滚动条实际表现的脚本
//代码功能几乎一样，代码结构重置
//使之更加优雅
//挂载到ScrollBar上
//属性
//ScrollBar
//ScrollBar的父物体ScrollRect
//ScrollBar的父物体RectTransform
//ScrollBar的Handle
//ScrollBar的Handle中备份Handle
//ScrollBar备份的Handle的位置
public class ScrollbarAdjust : MonoBehaviour,IPointerDownHandler,IPointerUpHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Its value, size and direction drive every position calculation here.
    /// </summary>
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    /// <summary>
    /// Supplies the track length that sizes and offsets are measured against.
    /// </summary>
    public RectTransform scrollBarRect;
    /// <summary>
    /// The original handle, which is hidden and used only as a template for the clones.
    /// </summary>
    public RectTransform handle;
    /// <summary>
    /// The visible handle, which is also set as the scrollbar's targetGraphic.
    /// </summary>
    public RectTransform targetCloneHandle;
    /// <summary>
    /// Scratch position reused by AdjustRect, AdjustScrollValue and ClampHandle.
    /// </summary>
    public Vector2 targetAnchorPosition;
    //扩展区域
    public RectTransform expandArea;
    //拖动状态
    public bool drag;
    //控制扩展区域大小
    //注意：只能在起始状态
    public float expandScrollBarAreaValue = 1;

    //重置方法
    public void Reset()
    {
        //获取Scrollbar组件
        scrollbar = this.gameObject.GetComponent<Scrollbar>();
        //如果获取成功
        if (scrollbar)
        {
            //获取Handle
            this.handle = scrollbar.handleRect;
            //获取Scrollbar的RectTransform
            this.scrollBarRect = scrollbar.GetComponent<RectTransform>();
        }
        
    }

    void Awake()
    {
        
    }

    /// <summary>
    /// If handle is unset, CloneHandle does nothing, and the first Update then disables this
    /// component because the clone is null.
    /// </summary>
    void Start()
    {
        CloneHandle();
    }

    //克隆
    [ContextMenu("CloneHandle")]
    void CloneHandle()
    {
        //如果滚动条的Handle存在
        if (this.handle != null)
        {
            //将Handle的图片组件隐藏
            this.handle.gameObject.GetComponent<Image>().enabled = false;
            //设置扩展区域
            SetExpandArea();
            //设置锚点
            SetAnchor();
            
        }
    }

    //设置扩展区域位置与大小
    void SetExpandArea()
    {
        //如果扩展区域为空
        if (this.expandArea == null)
        {
            //复制Handle作为Scrollbar的扩展区域
            this.expandArea = Instantiate(this.handle.gameObject).GetComponent<RectTransform>();
            //显示ExpandArea的图片组件
            this.expandArea.GetComponent<Image>().enabled = true;
            //设置透明度
            this.expandArea.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            //复制体作为handle父物体的子物体
            this.expandArea.SetParent(this.handle.parent, false);
            // The clone lives under the handle's parent, so it shares the original handle's
            // coordinate space.
            this.expandArea.name = "ExpandScrollArea";
        }

        //锚点为中心
        this.expandArea.anchorMin = (Vector2.one * 0.5f);
        // Centre anchors and pivot make anchoredPosition an offset from the parent's centre.
        this.expandArea.anchorMax = Vector2.one * 0.5f;
        this.expandArea.pivot = Vector2.one * 0.5f;
        //清空位置属性
        this.expandArea.anchoredPosition = Vector2.zero;
        // These reset any rotation or scale copied from the handle.
        this.expandArea.rotation = Quaternion.identity;
        this.expandArea.localScale = Vector3.one;
        //如果方向是水平
        if (scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
        {
            // Horizontal bars keep the track width and scale the thickness. For example, a value
            // of 2 doubles the height. Vertical bars scale the width instead.
            this.expandArea.sizeDelta = new Vector2(this.scrollBarRect.rect.size.x, this.scrollBarRect.rect.size.y * expandScrollBarAreaValue);
        }
        else
        {
            this.expandArea.sizeDelta = new Vector2(this.scrollBarRect.rect.size.x * expandScrollBarAreaValue, this.scrollBarRect.rect.size.y);
        }
    }

    //重置锚点
    [ContextMenu("SetAnchor")]
    void SetAnchor()
    {
        //如果为空
        if (targetCloneHandle == null)
        {
            //复制Handle作为Scrollbar的备用Handle
            this.targetCloneHandle = Instantiate(this.handle.gameObject).GetComponent<RectTransform>();
            //默认显示备用Handle的图片组件
            this.targetCloneHandle.GetComponent<Image>().enabled = true;
            //复制体作为handle父物体的子物体
            this.targetCloneHandle.SetParent(this.handle.parent, false);
            // Makes the scrollbar's colour transitions tint the visible clone instead of the
            // hidden handle.
            scrollbar.targetGraphic = this.targetCloneHandle.GetComponent<Image>();
        }
        //设置备用Handle锚点，因为只有1个轴方向，所以固定另外一个方向的长度
        this.targetCloneHandle.anchorMin = (Vector2.one * 0.5f);
        this.targetCloneHandle.anchorMax = Vector2.one * 0.5f;
        this.targetCloneHandle.pivot = Vector2.one * 0.5f;
        this.targetCloneHandle.rotation = Quaternion.identity;
        this.targetCloneHandle.localScale = Vector3.one;
        //如果方向是水平
        if (scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
        {
            // The clone's length along the axis equals track length × size. It is recomputed every
            // frame because both Update paths call SetAnchor.
            this.targetCloneHandle.sizeDelta = new Vector2(this.scrollBarRect.rect.size.x * scrollbar.size, this.scrollBarRect.rect.size.y);
        }
        else
        {
            this.targetCloneHandle.sizeDelta = new Vector2(this.scrollBarRect.rect.size.x, this.scrollBarRect.rect.size.y * scrollbar.size);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //如果没有在拖动
        if (!drag)
        {
            //校正显示Handle
            AdjustRect();
        }
        else
        {
            //校正值
            AdjustScrollValue();
        }
    }

    //控制显示位置
    void AdjustScrollValue()
    {
        //保险
        if (this.targetCloneHandle != null && this.scrollbar != null && this.scrollBarRect != null)
        {
            //设置锚点
            SetAnchor();
            //备用Handle位置
            targetAnchorPosition = targetCloneHandle.anchoredPosition;
            //如果朝上
            if (scrollbar.direction == Scrollbar.Direction.BottomToTop)
            {
                //根据偏移量设置值
                scrollbar.value = OffsetValue(targetAnchorPosition.y, scrollBarRect.rect.size.y);
            }
            else if (scrollbar.direction == Scrollbar.Direction.TopToBottom)
            {
                //根据偏移量设置值
                scrollbar.value = OffsetValue(-targetAnchorPosition.y, scrollBarRect.rect.size.y);
            }
            else if (scrollbar.direction == Scrollbar.Direction.LeftToRight)
            {
                //根据偏移量设置值
                scrollbar.value = OffsetValue(targetAnchorPosition.x, scrollBarRect.rect.size.x);
            }
            else if (scrollbar.direction == Scrollbar.Direction.RightToLeft)
            {
                //根据偏移量设置值
                scrollbar.value = OffsetValue(-targetAnchorPosition.x, scrollBarRect.rect.size.x);
            }
        }
        else
        {
            //不满足条件则禁用
            this.enabled = false;
        }
    }

    //控制实际表现
    [ContextMenu("AdjustRect")]
    void AdjustRect()
    {
        //保险
        if (this.targetCloneHandle != null && this.scrollbar != null && this.scrollBarRect != null)
        {
            //设置锚点
            SetAnchor();
            //备用Handle位置
            targetAnchorPosition = targetCloneHandle.anchoredPosition;
            //备用Handle朝上，则Y重新赋值为方向偏移量乘以轴长度
            if (scrollbar.direction == Scrollbar.Direction.BottomToTop)
            {
                // Example: value 1, size 0.2, track 500 gives 0.5 × 0.8 × 500 = 200. A 100-tall
                // clone centred there ends flush with the track's top edge at 250.
                targetAnchorPosition.y = OffsetPercent() * scrollBarRect.rect.size.y;
            }
            //朝下，带有负号
            else if (scrollbar.direction == Scrollbar.Direction.TopToBottom)
            {
                // TopToBottom mirrors the offset, so value 1 sits at the bottom.
                targetAnchorPosition.y = -OffsetPercent() * scrollBarRect.rect.size.y;
            }
            //其余情况以此类推
            else if (scrollbar.direction == Scrollbar.Direction.LeftToRight)
            {
                targetAnchorPosition.x = OffsetPercent() * scrollBarRect.rect.size.x;
            }
            else if (scrollbar.direction == Scrollbar.Direction.RightToLeft)
            {
                targetAnchorPosition.x = -OffsetPercent() * scrollBarRect.rect.size.x;
            }
            //备用Handle位置等于变更后的位置值
            targetCloneHandle.anchoredPosition = targetAnchorPosition;
        }
        else
        {
            //不符合条件则禁用
            this.enabled = false;
        }
    }
    //根据scrollbar返回偏移量
    public float OffsetPercent()
    {
        // The value is mapped from 0..1 to a centred −0.5..0.5 range, then scaled by the free
        // travel 1 − size. Value 0.5 is always centred.
        float re = 0;
        //滚动城池的值*（1-长度的值）
        re = (scrollbar.value - 0.5f) * (1 - scrollbar.size);
        return re;
    }

    //根据偏移量计算值
    public float OffsetValue(float offset, float length)
    {
        float re = 0;
        // Inverse of OffsetPercent. When size is 1 the handle has no travel, so the value stays.
        if (scrollbar.size >= 1)
        {
            return scrollbar.value;
        }
        // Example: offset 200, length 500, size 0.2 gives (0.4 / 0.8) + 0.5 = 1, matching the
        // OffsetPercent example.
        re = (offset / length) / (1 - scrollbar.size) + 0.5f;
        return re;
    }

    //根据scrollbar获得最大偏移量
    public float MaxOffsetValue()
    {
        float re = 0;
        // Half of the handle's free travel as a fraction of the track length, for example 0.4 for
        // size 0.2.
        re = (1 - scrollbar.size) * 0.5f;
        return re;
    }

    //刷新滚动块
    public void UpDateScrollRect()
    {

    }
        

    //松开鼠标事件
    public void OnPointerUp(PointerEventData eventData)
    {
        // Once drag is cleared, the next Update recomputes the clone's position from
        // scrollbar.value, replacing this position.
        this.targetCloneHandle.position = eventData.position;
        
        drag = false;

        ClampHandle();
    }

    //按下事件
    public void OnPointerDown(PointerEventData eventData)
    {
        // Setting drag first makes Update switch to converting the clone's position into
        // scrollbar.value.
        drag = true;
        // The pointer's screen position is written as the clone's world position, then clamped
        // along the track.
        this.targetCloneHandle.position = eventData.position;
        
        ClampHandle();
    }

    //拖动结束事件
    public void OnEndDrag(PointerEventData eventData)
    {
        // The clone follows the final pointer position in the same way as during the drag.
        this.targetCloneHandle.position = eventData.position;
        
        ClampHandle();
    }

    //拖动事件
    public void OnDrag(PointerEventData eventData)
    {
        // Each drag step moves and clamps the clone, and Update turns the result into a scrollbar
        // value.
        this.targetCloneHandle.position = eventData.position;
        
        ClampHandle();
    }

    //检查限制Handle
    [ContextMenu("ClampHandle")]
    public void ClampHandle()
    {
        // Zeroes the cross axis and limits the main axis to ±length × MaxOffsetValue, for example
        // ±200 for a track of 500 with size 0.2.
        this.targetAnchorPosition = targetCloneHandle.anchoredPosition;
        if (scrollbar.direction == Scrollbar.Direction.LeftToRight || scrollbar.direction == Scrollbar.Direction.RightToLeft)
        {
            targetAnchorPosition.x = Mathf.Clamp(targetAnchorPosition.x, -scrollBarRect.rect.size.x * MaxOffsetValue(), scrollBarRect.rect.size.x * MaxOffsetValue());
            targetAnchorPosition.y = 0;
        }
        else
        {
            targetAnchorPosition.x = 0;
            targetAnchorPosition.y = Mathf.Clamp(targetAnchorPosition.y, -scrollBarRect.rect.size.y * MaxOffsetValue(), scrollBarRect.rect.size.y * MaxOffsetValue());
        }
        this.targetCloneHandle.anchoredPosition = targetAnchorPosition;
    }
}
