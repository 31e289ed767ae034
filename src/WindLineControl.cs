/*
 * Shows or hides child trail renderers as wind lines depending on the ship's speed. Each trail is
 * meant to sit in exactly one of two lists, enabled or disabled. The random and bulk methods
 * remove a trail from its source list before the Set helpers toggle it and add it to the other
 * list. Nothing runs while GameRunCtrl reports pause. At or below speedRange.x all trails switch
 * off. Above it, trails are topped up toward minEnableCount and randomly enabled and disabled on
 * two independent timers. FreshTrailRenderDisableList fills the lists from the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 风线控制脚本,控制多少风线显示
/// </summary>
public class WindLineControl : MonoBehaviour
{
    //目标船,对船脚本不友好
    public DW_BoatController ship;
    //当前速度
    public float currentMoveSpeed;
    //风线显示时的速度区间
    public Vector2 speedRange;

    //启动风线的时间间隔
    public float enableInterval;
    //优化日志 显示剩余间隔时间
    public float enableIntervalLeft = 0;
    //停止风线的时间间隔
    public float disableInterval;
    //优化日志 停止剩余间隔时间
    public float disableIntervalLeft = 0;

    //最少启动风线条数
    public int minEnableCount = 2;
    //启用的风线列表
    public List<TrailRenderer> enableTrailRenders = new List<TrailRenderer>();
    //未启用的风线列表
    public List<TrailRenderer> disableTrailRenders = new List<TrailRenderer>();

    //本地临时缓存值,简便值保存
    public TrailRenderer tempTrailRenderer;
    //游戏启动脚本
    public GameRunCtrl gameRunCtrl;

    void Start()
    {
        // The GameRunCtrl singleton is cached once; Update dereferences it every frame, so it must
        // exist by Start.
        gameRunCtrl = GameRunCtrl.GetSingle();
    }
    void Update()
    {
        if (gameRunCtrl.ispause == false)
        {
            //调整风线
            currentMoveSpeed = ship.MovementSpeed;
            // Speed must be strictly above speedRange.x, so an equal speed counts as slow.
            if (currentMoveSpeed > speedRange.x)
            {
                if (enableTrailRenders.Count < minEnableCount)
                {
                    // At most one trail is added per frame here. Reaching minEnableCount 2 from
                    // none takes two frames, besides any timer enables.
                    RandomSetTrailRenderEnable();
                }
            }
            else
            {
                SetAllTrailRenderDisable();
                // Returning early skips both timers, so their remaining time is frozen until the
                // speed rises again.
                return;
            }

            //调整启用风线,更新间隔优化日志
            if (enableIntervalLeft <= 0)
            {
                // The timer starts at 0, so the first fast frame enables a trail at once. An
                // interval of 0 fires on every frame.
                enableIntervalLeft = enableInterval;
                RandomSetTrailRenderEnable();
            }
            else
            {
                enableIntervalLeft -= Time.deltaTime;
            }

            //禁用启用风线,更新间隔优化日志
            if (disableIntervalLeft <= 0)
            {
                disableIntervalLeft = disableInterval;
                // The disable timer runs separately, so the enabled count can dip below
                // minEnableCount. The top-up on the next frame restores it one trail at a time.
                RandomSetTrailRenderDisable();
            }
            else
            {
                disableIntervalLeft -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// 随机设定激活风线
    /// </summary>
    void RandomSetTrailRenderEnable()
    {
        if (disableTrailRenders.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so every index in the list can be
            // picked.
            tempTrailRenderer = disableTrailRenders[UnityEngine.Random.Range(0, disableTrailRenders.Count)];
            // The trail is removed from the source list before the helper adds it to the other
            // list, which keeps it in a single list.
            disableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderEnable(tempTrailRenderer);
        }
    }

    /// <summary>
    /// 随机设定禁用风线
    /// </summary>
    void RandomSetTrailRenderDisable()
    {
        if (enableTrailRenders.Count > 0)
        {
            tempTrailRenderer = enableTrailRenders[UnityEngine.Random.Range(0, enableTrailRenders.Count)];
            enableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderDisable(tempTrailRenderer);
        }
    }

    /// <summary>
    /// 设定启用风线,这个风线会激活,并记录到里表中,注意必须在disable状态下设定.
    /// </summary>
    /// <param name="targetTrail"></param>
    public void SetTrailRenderEnable(TrailRenderer targetTrail)
    {
        targetTrail.enabled = true;
        // The Contains check prevents duplicates, but this helper never removes the trail from
        // disableTrailRenders. Callers must do that, as the random and bulk methods do.
        if (enableTrailRenders.Contains(targetTrail) == false)
        {
            enableTrailRenders.Add(targetTrail);
        }
    }

    /// <summary>
    /// 禁用风线时的设置项目
    /// </summary>
    public void SetTrailRenderDisable(TrailRenderer targetTrail)
    {
        targetTrail.enabled = false;
        if (disableTrailRenders.Contains(targetTrail) == false)
        {
            disableTrailRenders.Add(targetTrail);
        }
    }

    /// <summary>
    /// 启用所有调试风线
    /// </summary>
    [ContextMenu("SetAllTrailRenderEnable")]
    public void SetAllTrailRenderEnable()
    {
        // Iterating from the end keeps lower indices valid while Remove shrinks the list. With no
        // duplicates, Remove deletes exactly index i.
        for (int i = disableTrailRenders.Count - 1; i >= 0; i--)
        {
            tempTrailRenderer = disableTrailRenders[i];
            disableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderEnable(tempTrailRenderer);
        }
    }

    /// <summary>
    /// 禁用所有风线
    /// </summary>
    [ContextMenu("SetAllTrailRenderDisable")]
    public void SetAllTrailRenderDisable()
    {
        for (int i = enableTrailRenders.Count - 1; i >= 0; i--)
        {
            tempTrailRenderer = enableTrailRenders[i];
            enableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderDisable(tempTrailRenderer);
        }
    }

    /// <summary>
    /// 更新禁用风线列表
    /// </summary>
    [ContextMenu("FreshTrailRenderDisableList")]
    public void FreshTrailRenderDisableList()
    {
        enableTrailRenders.Clear();
        disableTrailRenders.Clear();
        // GetComponentsInChildren includes this object's own trail and active descendants only;
        // trails on inactive objects are left out of both lists.
        disableTrailRenders.AddRange(gameObject.GetComponentsInChildren<TrailRenderer>());

        for (int i = 0; i < disableTrailRenders.Count; i++)
        {
            if (disableTrailRenders[i].enabled == true)
            {
                enableTrailRenders.Add(disableTrailRenders[i]);
                // RemoveAt shifts the next trail into slot i, and i-- rechecks that slot. With [A
                // on, B on, C off], A moves and B is still examined.
                disableTrailRenders.RemoveAt(i);
                i--;
            }
        }
    }
}
