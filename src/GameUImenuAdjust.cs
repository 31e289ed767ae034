/*
 * Lays out a chain of menu buttons from a start position and spacing, with two presets. The normal
 * preset shows the remove-ads button. The remove-ads preset hides it and zeroes the more-games
 * tween's target x. Start applies the normal preset, then stores this component in the
 * ZallalinSDKManager singleton field that matches menuType, so code holding that reference can
 * switch presets later. Each button is placed relative to the previous button's actual local
 * position.
 */
using UnityEngine;

/// <summary>
/// 游戏UI界面菜单自动布局功能
/// </summary>
public class GameUImenuAdjust : MonoBehaviour
{
    /// <summary>
    /// Selects which ZallalinSDKManager field receives this component in Start; Pause maps to
    /// stopMenu and Cover maps to startSurfaceControl.
    /// </summary>
    public MenuType menuType;
    public AjustType adjustType;
    /// <summary>
    /// When true, neighbours are separated only by the interval, without adding half of each
    /// element's size.
    /// </summary>
    public bool ignoreElementSize = false;
    //通过motion 取得位置
    public UITween moreGamesUItween;
    //通过对象是否active 判断
    public GameObject removeAdsRectTransform;

    //按钮列表
    public GameUImenuAdjustElement[] buttonList;
    //正常状态
    public Vector3 normalStateInterval;
    /// <summary>
    /// The start position is where buttonList[0] is placed, and later buttons chain from it.
    /// </summary>
    public Vector3 normalStartPosition;
    //去广告状态
    public Vector3 hasRemoveAdsStateInterval;
    public Vector3 hasRemoveAdsStartPosition;

    void Start()
    {
        //默认使用普通状态布局
        SetNormalStateMenu();

        // 注册菜单控制
        if (menuType == MenuType.Pause)
        {
            ZallalinSDKManager.GetInstance().stopMenu = this;
        }
        else if (menuType == MenuType.Over)
        {
            ZallalinSDKManager.GetInstance().overMenu = this;
        }
        else if (menuType == MenuType.Win)
        {
            ZallalinSDKManager.GetInstance().winMenu = this;
        }
        else if (menuType == MenuType.Cover)
        {
            ZallalinSDKManager.GetInstance().startSurfaceControl = this;
        }
        else if (menuType == MenuType.LevelSelect)
        {
            ZallalinSDKManager.GetInstance().chooseLevelControl = this;
        }
        else if (menuType == MenuType.Help)
        {
            ZallalinSDKManager.GetInstance().helpControl = this;
        }
    }

    /// <summary>
    /// 重载普通状态下,按钮隔间与初始位置
    /// </summary>
    [ContextMenu("SetNormalStateMenu")]
    public void SetNormalStateMenu()
    {
        //显示去广告按钮
        removeAdsRectTransform.gameObject.SetActive(true);

        //设置主界面位置
        SetPositions(normalStartPosition, normalStateInterval);
    }

    /// <summary>
    /// 重载去广告状态下,按钮隔间与初始位置
    /// </summary>
    [ContextMenu("SetHasRemoveAdsStateMenu")]
    public void SetHasRemoveAdsStateMenu()
    {
        // removeAdsRectTransform has no null check here or in SetNormalStateMenu, so it must be
        // assigned before Start runs.
        removeAdsRectTransform.gameObject.SetActive(false);

        //将more game按钮隐藏为view more game
        if (moreGamesUItween != null)
        {
            moreGamesUItween.showTargetPosition.x = 0;
        }

        //设置主界面位置
        SetPositions(hasRemoveAdsStartPosition, hasRemoveAdsStateInterval);
    }

    /// <summary>
    /// 设置主界面位置
    /// </summary>
    void SetPositions(Vector3 startPosition, Vector3 interval)
    {
        // An empty buttonList leaves every transform untouched.
        Vector3 currentPosition = Vector3.zero;

        if (buttonList.Length > 0)
        {
            currentPosition = startPosition;
            buttonList[0].transform.localPosition = currentPosition;

            for (int i = 1; i < buttonList.Length; i++)
            {
                // Axes not selected by adjustType are never written in the loop, so they keep
                // startPosition's value for every button.
                if (adjustType == AjustType.Horizontal || adjustType == AjustType.HorizontalAndVertical)
                {
                    currentPosition.x = buttonList[i - 1].transform.localPosition.x + interval.x;

                    if (ignoreElementSize == false)
                    {
                        // Example: the previous button is at x 0 with size.x 100, the current
                        // size.x is 60, and interval.x is 20. The position is 0+20+(160/2)*1=100.
                        // Mathf.Sign returns 1 for 0, so a zero interval still places the buttons
                        // edge to edge in the positive direction.
                        currentPosition.x += (buttonList[i - 1].size.x + buttonList[i].size.x) / 2 * Mathf.Sign(interval.x);
                    }
                }

                if (adjustType == AjustType.Vertical || adjustType == AjustType.HorizontalAndVertical)
                {
                    currentPosition.y = buttonList[i - 1].transform.localPosition.y + interval.y;

                    if (ignoreElementSize == false)
                    {
                        currentPosition.y += (buttonList[i - 1].size.y + buttonList[i].size.y) / 2 * Mathf.Sign(interval.y);
                    }
                }

                // z is copied from the previous button, so the whole chain shares startPosition.z.
                currentPosition.z = buttonList[i - 1].transform.localPosition.z;
                buttonList[i].transform.localPosition = currentPosition;
            }
        }
    }
}

/// <summary>
/// Chooses which local axes SetPositions lays out; HorizontalAndVertical steps both x and y.
/// </summary>
public enum AjustType : int
{
    Horizontal,
    Vertical,
    HorizontalAndVertical,
}
