using System;

/// <summary>
/// 菜单类型
/// </summary>
public enum MenuType : int
{
    /// <summary>
    /// Each value picks the SDK manager slot a menu registers into in GameUImenuAdjust.Start.
    /// </summary>
    Pause = 0,
    Over = 1,
    Win = 2,
    Cover = 3,
    LevelSelect = 4,
    Help = 5,
}

/// <summary>
/// 场景加载方式
/// </summary>
public enum LoadingType : int
{
    Normal = 0,
    Async = 1,
    Additive = 2,
    AdditiveAsync = 3,
}

/// <summary>
/// 跟随更新方式
/// </summary>
public enum SmoothFollowUpdateType : int
{
    Update = 0,
    LateUpdate = 1,
    FixedUpdate = 2,
}

/// <summary>
/// 横幅广告位置
/// </summary>
public enum IronSourceBannerPosition : int
{
    /// <summary>
    /// Numbering starts at 1, not 0.
    /// </summary>
    TOP = 1,
    BOTTOM = 2,
}

/// <summary>
/// 横幅广告尺寸
/// </summary>
public enum IronSourceBannerSize : int
{
    /// <summary>
    /// Explicit numbers starting at 1. The obsolete entry keeps its slot so SMART_BANNER stays 5.
    /// </summary>
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [Obsolete]
    TABLET_BANNER = 4,
    SMART_BANNER = 5,
}
