/*
 * Animates one property of a UI element or transform with DOTween, chosen by tweenType: position,
 * local rotation, scale, RectTransform size or Image color. Show and Hide stop tweens on the
 * affected target, may snap to a starting value, then build a tweener with delay, loops, update
 * mode, relative mode and an ease. Its completion clears isTweening through TweenOver. SetShow,
 * SetTarget and SetHide jump straight to an end value without animating. Static helpers scan the
 * scene for every UITween whose tweenName matches and apply the same action to each, so elements
 * sharing a name move together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITween : MonoBehaviour
{
    public static bool ShowDebug = true;

    /// <summary>
    /// Selects the property Show, Hide and the Set methods touch: uiRectTransfrom drives sizeDelta,
    /// and uiColor drives the Image color.
    /// </summary>
    public enum UITweenType
    {
        uiPosition,
        uiScale,
        uiRotate,
        uiRectTransfrom,
        uiColor
    }

    public UITweenType tweenType;
    /// <summary>
    /// Key the static helpers match on. Several components can share one name, and all of them
    /// respond.
    /// </summary>
    public string tweenName;
    /// <summary>
    /// Used both as the delay of the show message and as SetDelay on the tween, so receivers hear
    /// the message when motion begins, not when Show is called.
    /// </summary>
    public float showDelayTime;
    public float hideDelayTime;
    /// <summary>
    /// True eases with showAnimationCurve; false uses the preset showEase.
    /// </summary>
    public bool useShowAnmation;
    public bool useHideAnmation;
    public LoopType showLoopType;
    public LoopType hideLoopType;

    public bool autoPlay;
    /// <summary>
    /// In Start this calls ShowTween(tweenName), which plays Show on every active UITween sharing
    /// this name, including this one.
    /// </summary>
    public bool autoPlayThisID;

    /// <summary>
    /// Set true as soon as a tween is built, even while it is still waiting out its delay.
    /// TweenOver and the Set methods reset it. With a loop count of -1, DOTween loops forever and
    /// never completes, so it stays true.
    /// </summary>
    public bool isTweening;
    /// <summary>
    /// When true, the start snap is skipped and SetRelative treats each target as an offset from
    /// the current value. For example, showTargetPosition (0,100,0) moves the element up 100 from
    /// wherever it stands.
    /// </summary>
    public bool isRelated; //设置为相对值

    /// <summary>
    /// Read only by the uiPosition branches, which choose between localPosition and
    /// anchoredPosition3D. Every other tweenType ignores it.
    /// </summary>
    public bool isTransfromPosition; //是否为Transfrom移动，非UI运动
    /// <summary>
    /// Show runs from the start value to the target value. Hide runs from the target value to the
    /// hide value. Rotation, scale, size and color follow the same three-value pattern.
    /// </summary>
    public Vector3 showStartPosition;
    public Vector3 showTargetPosition;
    public Vector3 hidePosition;

    public Vector3 showStartAngle;
    public Vector3 showTargetAngle;
    public Vector3 hideAngle;

    public Vector3 showStartScale;
    public Vector3 showTargetScale;
    public Vector3 hideScale;

    public Vector2 showStartSize;
    public Vector2 showTargetSize;
    public Vector2 hideSize;

    public Color showStartColor;
    public Color showTargetColor;
    public Color hideColor;

    public float showTime = 0.5f;
    public float hideTime = 0.5f;
    public Ease showEase = Ease.Linear;

    public AnimationCurve showAnimationCurve = new AnimationCurve();
    public AnimationCurve hideAnimationgCurve = new AnimationCurve();

    public Ease hideEase = Ease.Linear;

    /// <summary>
    /// Passed to both SetUpdate and DelayedCall, so tweens and messages keep running while
    /// Time.timeScale is 0.
    /// </summary>
    public bool ignoreTimeScale = true;

    /// <summary>
    /// Loop count given to SetLoops: 1 plays once, and 2 with LoopType.Yoyo goes out and back.
    /// </summary>
    public int showLoopTime = 1;
    public int hideLoopTime = 1;

    public UITween saveInPlay;

    /// <summary>
    /// Cached in Awake. GetRectTrandform refetches it if the field is still null, for example when
    /// called before Awake.
    /// </summary>
    private RectTransform rectTransform;

    private Image image;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    //auto play first
    private void Start()
    {
        // With autoPlayThisID too, ShowTween below already shows this one.
        if (autoPlay && !autoPlayThisID)
        {
            Show();
        }

        if (autoPlayThisID)
        {
            UITween.ShowTween(tweenName);
        }
    }

    /// <summary>
    /// Requires a RectTransform on this object whenever anchoredPosition3D or sizeDelta is tweened.
    /// </summary>
    public RectTransform GetRectTrandform()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        return rectTransform;
    }

    public Image GetImage()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        return image;
    }

    /// <summary>
    /// Plays the show animation. After showDelayTime, the show message is sent to every component
    /// on this GameObject that has a method of that name. DontRequireReceiver keeps a missing
    /// receiver from logging an error.
    /// </summary>
    public void Show()
    {
        DOVirtual.DelayedCall(showDelayTime, () => { SendMessage("YILIUIShow", SendMessageOptions.DontRequireReceiver); }, ignoreTimeScale);
   
        Tweener tweener = null;

        switch (tweenType)
        {
            case UITweenType.uiPosition:
                // A running show or hide tween is stopped first, so only the new one moves it.
                transform.DOKill();
                if (isTransfromPosition == false)
                {
                    if (isRelated == false)
                    {
                        // Only absolute mode snaps to the start value. In relative mode the tween
                        // begins from the current position.
                        GetRectTrandform().anchoredPosition3D = showStartPosition;
                    }

                    // The false argument turns off integer snapping. OnComplete fires once, after
                    // the last loop.
                    tweener = GetRectTrandform().DOAnchorPos3D(showTargetPosition, showTime, false).SetDelay(showDelayTime)
                        .SetLoops(showLoopTime, showLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                    isTweening = true;
                }
                else
                {
                    if (isRelated == false)
                    {
                        transform.localPosition = showStartPosition;
                    }

                    tweener = transform.DOLocalMove(showTargetPosition, showTime, false).SetDelay(showDelayTime)
                        .SetLoops(showLoopTime, showLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                    isTweening = true;
                }

                break;
            case UITweenType.uiRotate:
                // DOKill on the transform stops every tween targeting it, so another UITween on
                // the same GameObject that moves position or scale is stopped too.
                transform.DOKill();
                if (isRelated == false)
                {
                    transform.localEulerAngles = showStartAngle;
                }

                // RotateMode.Fast takes the shortest route, so going from 0 to 270 degrees turns
                // -90 degrees instead of +270.
                tweener = transform.DOLocalRotate(showTargetAngle, showTime, RotateMode.Fast).SetLoops(showLoopTime, showLoopType)
                    .SetDelay(showDelayTime).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiScale:
                transform.DOKill();
                if (isRelated == false)
                {
                    transform.localScale = showStartScale;
                }

                tweener = transform.DOScale(showTargetScale, showTime).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale)
                    .SetLoops(showLoopTime, showLoopType).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiRectTransfrom: //只支持UI运动，如果是Transfrom移动这个执行不会正确
                // A RectTransform is the same object as transform, so this also stops position,
                // rotation and scale tweens on it.
                DOTween.Kill(GetRectTrandform(), false);
                if (isRelated == false)
                {
                    GetRectTrandform().sizeDelta = showStartSize;
                }

                tweener = GetRectTrandform().DOSizeDelta(showTargetSize, showTime, false).SetLoops(showLoopTime, showLoopType)
                    .SetDelay(showDelayTime).SetRelative(isRelated).SetUpdate(ignoreTimeScale).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiColor:
                // Kills only tweens targeting the Image, so transform tweens keep running.
                DOTween.Kill(GetImage(), false);
                if (isRelated == false)
                {
                    GetImage().color = showStartColor;
                }

                tweener = GetImage().DOColor(showTargetColor, showTime).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale)
                    .SetLoops(showLoopTime, showLoopType).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            default:
                break;
        }

        // tweener stays null only in the default case. The ease is set right after building,
        // before the tween has started.
        if (tweener != null)
        {
            if (useShowAnmation)
            {
                tweener.SetEase(showAnimationCurve);
            }
            else
            {
                tweener.SetEase(showEase);
            }
        }
    }

    /// <summary>
    /// Mirrors Show using the hide fields, but it completes a running tween instead of just
    /// stopping it. In absolute mode it then snaps to the show target, so the hide always starts
    /// from the fully shown pose.
    /// </summary>
    public void Hide()
    {
        DOVirtual.DelayedCall(hideDelayTime, () => { SendMessage("YILIUIHide", SendMessageOptions.DontRequireReceiver); }, ignoreTimeScale);

        Tweener tweener = null;

        switch (tweenType)
        {
            case UITweenType.uiPosition: //不知道为什么如果不先关闭会有跳动
                // Passing true completes the running tween before killing it. Its end value is
                // applied and TweenOver runs before the snap below.
                transform.DOKill(true);
                if (isTransfromPosition == false)
                {
                    if (isRelated == false)
                    {
                        // Snaps to the shown target, not to the current value. A Hide called
                        // halfway through a show first jumps to the fully shown position.
                        GetRectTrandform().anchoredPosition3D = showTargetPosition;
                    }

                    tweener = GetRectTrandform().DOAnchorPos3D(hidePosition, hideTime, false).SetDelay(hideDelayTime)
                        .SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                    isTweening = true;
                }
                else
                {
                    if (isRelated == false)
                    {
                        transform.localPosition = showTargetPosition;
                    }

                    tweener = transform.DOLocalMove(hidePosition, hideTime, false).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType)
                        .SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                    isTweening = true;
                }

                break;
            case UITweenType.uiRotate:
                transform.DOKill(true);
                if (isRelated == false)
                {
                    transform.localEulerAngles = showTargetAngle;
                }

                tweener = transform.DOLocalRotate(hideAngle, hideTime, RotateMode.Fast).SetLoops(hideLoopTime, hideLoopType)
                    .SetDelay(hideDelayTime).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiScale:
                transform.DOKill(true);
                if (isRelated == false)
                {
                    transform.localScale = showTargetScale;
                }

                tweener = transform.DOScale(hideScale, hideTime).SetDelay(hideDelayTime).SetUpdate(ignoreTimeScale)
                    .SetLoops(hideLoopTime, hideLoopType).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiRectTransfrom:
                DOTween.Kill(GetRectTrandform(), true);
                if (isRelated == false)
                {
                    GetRectTrandform().sizeDelta = showTargetSize;
                }

                tweener = GetRectTrandform().DOSizeDelta(hideSize, hideTime, false).SetLoops(hideLoopTime, hideLoopType)
                    .SetDelay(hideDelayTime).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            case UITweenType.uiColor:
                DOTween.Kill(GetImage(), true);
                if (isRelated == false)
                {
                    GetImage().color = showTargetColor;
                }

                tweener = GetImage().DOColor(hideColor, hideTime).SetDelay(hideDelayTime).SetUpdate(ignoreTimeScale)
                    .SetLoops(hideLoopTime, hideLoopType).SetRelative(isRelated).OnComplete(TweenOver);

                isTweening = true;
                break;
            default:
                break;
        }

        if (tweener != null)
        {
            if (useHideAnmation)
            {
                tweener.SetEase(hideAnimationgCurve);
            }
            else
            {
                tweener.SetEase(hideEase);
            }
        }
    }

    /// <summary>
    /// Jumps to the show start values without animating and without sending a message. It kills
    /// without completing, so TweenOver does not run, and clears isTweening directly. isRelated is
    /// ignored here.
    /// </summary>
    public void SetShow()
    {
        switch (tweenType)
        {
            case UITweenType.uiPosition:
                transform.DOKill();

                if (isTransfromPosition == false)
                {
                    GetRectTrandform().anchoredPosition3D = showStartPosition;
                }
                else
                {
                    transform.localPosition = showStartPosition;
                }

                isTweening = false;
                break;
            case UITweenType.uiRotate:
                transform.DOKill();

                transform.localEulerAngles = showStartAngle;
                isTweening = false;
                break;
            case UITweenType.uiScale:
                transform.DOKill();

                transform.localScale = showStartScale;
                isTweening = false;
                break;
            case UITweenType.uiRectTransfrom:
                DOTween.Kill(GetRectTrandform(), false);

                GetRectTrandform().sizeDelta = showStartSize;
                isTweening = false;
                break;
            case UITweenType.uiColor:
                DOTween.Kill(GetImage(), false);

                GetImage().color = showStartColor;
                isTweening = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same as SetShow, but places the element at the fully shown values.
    /// </summary>
    public void SetTarget()
    {
        switch (tweenType)
        {
            case UITweenType.uiPosition:
                transform.DOKill();

                if (isTransfromPosition == false)
                {
                    GetRectTrandform().anchoredPosition3D = showTargetPosition;
                }
                else
                {
                    transform.localPosition = showTargetPosition;
                }

                isTweening = false;
                break;
            case UITweenType.uiRotate:
                transform.DOKill();

                transform.localEulerAngles = showTargetAngle;
                isTweening = false;
                break;
            case UITweenType.uiScale:
                transform.DOKill();

                transform.localScale = showTargetScale;
                isTweening = false;
                break;
            case UITweenType.uiRectTransfrom:
                DOTween.Kill(GetRectTrandform(), false);

                GetRectTrandform().sizeDelta = showTargetSize;
                isTweening = false;
                break;
            case UITweenType.uiColor:
                DOTween.Kill(GetImage(), false);

                GetImage().color = showTargetColor;
                isTweening = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same as SetShow, but places the element at the hidden values.
    /// </summary>
    public void SetHide()
    {
        switch (tweenType)
        {
            case UITweenType.uiPosition:
                transform.DOKill();

                if (isTransfromPosition == false)
                {
                    GetRectTrandform().anchoredPosition3D = hidePosition;
                }
                else
                {
                    transform.localPosition = hidePosition;
                }

                isTweening = false;
                break;
            case UITweenType.uiRotate:
                transform.DOKill();

                transform.localEulerAngles = hideAngle;
                isTweening = false;
                break;
            case UITweenType.uiScale:
                transform.DOKill();

                transform.localScale = hideScale;
                isTweening = false;
                break;
            case UITweenType.uiRectTransfrom:
                DOTween.Kill(GetRectTrandform(), false);

                GetRectTrandform().sizeDelta = hideSize;
                isTweening = false;
                break;
            case UITweenType.uiColor:
                DOTween.Kill(GetImage(), false);

                GetImage().color = hideColor;
                isTweening = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Goes through the name lookup, so every UITween sharing tweenName plays, not only this one.
    /// </summary>
    public void ShowUIByName()
    {
        ShowTween(tweenName);
    }

    public void HideUIByName()
    {
        HideTween(tweenName);
    }

    /// <summary>
    /// OnComplete callback shared by every tween this component builds.
    /// </summary>
    private void TweenOver()
    {
        isTweening = false;
    }

    /// <summary>
    /// 使用名字去寻找界面，然后触发这个界面身上的UITween效果
    /// </summary>
    /// <param name="tweenId"></param>
    public static void ShowTween(string tweenId)
    {
        // FindObjectsOfType returns only active objects and scans the scene on each call, so
        // inactive elements with a matching name are skipped. The name match is an exact,
        // case-sensitive string comparison.
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId)
            {
                tweens[i].Show();
            }
        }
    }

    /// <summary>
    /// Calls Hide on every active UITween whose tweenName equals tweenId.
    /// </summary>
    public static void HideTween(string tweenId)
    {
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId)
            {
                tweens[i].Hide();
            }
        }
    }

    /// <summary>
    /// Returns true if at least one matching component is tweening. Returns false when none match
    /// or none are moving.
    /// </summary>
    public static bool GetIsTweening(string tweenId)
    {
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId && tweens[i].isTweening == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Calls SetShow on each match, snapping them to their start values without animation.
    /// </summary>
    public static void SetTweenShow(string tweenId)
    {
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId)
            {
                tweens[i].SetShow();
            }
        }
    }

    /// <summary>
    /// Calls SetTarget on each match, snapping them to their fully shown values.
    /// </summary>
    public static void SetTweenTarget(string tweenId)
    {
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId)
            {
                tweens[i].SetTarget();
            }
        }
    }

    /// <summary>
    /// Calls SetHide on each match, snapping them to their hidden values.
    /// </summary>
    public static void SetTweenHide(string tweenId)
    {
        UITween[] tweens = FindObjectsOfType<UITween>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenName == tweenId)
            {
                tweens[i].SetHide();
            }
        }
    }
}
