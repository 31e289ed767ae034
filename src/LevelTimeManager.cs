/*
 * Holds per-level time limits and medal thresholds as inspector arrays, with one instance kept
 * across scenes. GetInstance creates the object lazily from Resources/Prefab/LevelTimeManager.
 * Awake registers the instance, and in debug mode overwrites the time table first. Getters take a
 * 1-based level number clamped into the table. Update mirrors Main's current level, and
 * context-menu methods shift the tables or force a win or loss on GameRunCtrl.
 */
using UnityEngine;

/// <summary>
/// 各关卡时间设定与胜利条件
/// </summary>
public class LevelTimeManager : MonoBehaviour
{
    //当前读取的关卡
    public int currentLevel;
    //各关卡时间
    public float[] gameTimeArray;
    //胜利条件:离目标近
    public int[] gameWinGoldTimeArray;
    //胜利条件:翻盘(追回来)
    public int[] gameWinGilverTimeArray;
    //胜利条件:险胜
    public int[] gameWinCopperTimeArrary;
    //触发速度加成时增加的游戏时间
    public float actionTimeAdded = 10;

    //调试模式
    public bool debugVersion = true;

    //实例
    static private LevelTimeManager _instance;

    //各关卡时间调整,调试时方便调整数值
    public float levelAdjustTime;

    //胜	利状态
    public bool win = false;
    //暂	停状态
    public bool pause = false;
    //失	败状态
    public bool over = false;

    /// <summary>
    /// 获取实例,如果不存在,从Resources中读取prefab创建一个
    /// </summary>
    /// <returns></returns>
    static public LevelTimeManager GetInstance()
    {
        //如果不存在,则会创建对象,并挂接
        if (_instance == null)
        {
            // Instantiate runs Awake on the new active object immediately, which already sets
            // _instance. This assignment stores the same component again.
            _instance = ((GameObject)Object.Instantiate(Resources.Load("Prefab/LevelTimeManager"))).GetComponent<LevelTimeManager>();
        }

        return _instance;
    }

    /// <summary>
    /// 记录实例,并在切换场景时保留
    /// </summary>
    public void Awake()
    {
        //调试版本所有关卡使用最后一关的两倍时间
        if (debugVersion == true)
        {
            // Every entry becomes twice the last entry. The last entry is overwritten only on the
            // final pass, so [60,90,120] becomes [240,240,240].
            for (int i = 0; i < gameTimeArray.Length; i++)
            {
                //最后一关的两倍时间
                gameTimeArray[i] = gameTimeArray[gameTimeArray.Length - 1] * 2;
            }
        }

        // A later copy's Awake replaces the static reference, and the earlier object remains
        // loaded.
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 速度调整时间
    /// </summary>
    public float actionTimeAddedGet
    {
        get
        {
            // For example, levelAdjustTime 5 and actionTimeAdded 10 give 15.
            return levelAdjustTime + actionTimeAdded;
        }
    }

    /// <summary>
    /// 获取游戏时间
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public float GetGameTime(int i = 0)
    {
        // Level 1 and the default 0 both read index 0, and levels past the end read the last
        // entry. With 3 entries, level 7 reads index 2, so 60 plus 15 returns 75. An empty array
        // clamps to -1 and throws.
        return gameTimeArray[Mathf.Clamp(i - 1, 0, gameTimeArray.Length - 1)] + actionTimeAddedGet;
    }

    /// <summary>
    /// 获取游戏金奖节点
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public int GetGameWinGoldTime(int i = 0)
    {
        // This uses the same 1-based clamped indexing as GetGameTime, without any added time.
        return gameWinGoldTimeArray[Mathf.Clamp(i - 1, 0, gameWinGoldTimeArray.Length - 1)];
    }

    /// <summary>
    /// 获取游戏银奖节点
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public int GetGameWinGilverTime(int i = 0)
    {
        return gameWinGilverTimeArray[Mathf.Clamp(i - 1, 0, gameWinGilverTimeArray.Length - 1)];
    }

    /// <summary>
    /// 获取游戏铜奖节点
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public int GetGameWinCopperTime(int i = 0)
    {
        return gameWinCopperTimeArrary[Mathf.Clamp(i - 1, 0, gameWinCopperTimeArrary.Length - 1)];
    }

    void Update()
    {
        // This needs the Main singleton to exist every frame.
        currentLevel = Main.GetSingle().nowlevel;
    }

    /// <summary>
    /// 调整游戏时间
    /// </summary>
    [ContextMenu("gameTimeArray")]
    public void AdjustGameTimeArray()
    {
        for (int i = 0; i < gameTimeArray.Length; i++)
        {
            // The cast truncates toward zero, so 2.7 adds 2 and -2.7 adds -2. Each run adds again,
            // so the changes accumulate.
            gameTimeArray[i] += (int)levelAdjustTime;
        }
    }

    /// <summary>
    /// 调整针对调金奖结点的时间
    /// </summary>
    [ContextMenu("AdjustGoldTimeArray")]
    public void AdjustGoldTimeArray()
    {
        for (int i = 0; i < gameWinGoldTimeArray.Length; i++)
        {
            gameWinGoldTimeArray[i] += (int)levelAdjustTime;
        }
    }

    /// <summary>
    /// 调整针对调银奖结点的时间
    /// </summary>
    [ContextMenu("AdjustGilverTimeArray")]
    public void AdjustGilverTimeArray()
    {
        for (int i = 0; i < gameWinGilverTimeArray.Length; i++)
        {
            gameWinGilverTimeArray[i] += (int)levelAdjustTime;
        }
    }

    /// <summary>
    /// 调整针对调铜奖结点的时间
    /// </summary>
    [ContextMenu("AdjustCopperTimeArray")]
    public void AdjustCopperTimeArray()
    {
        for (int i = 0; i < gameWinCopperTimeArrary.Length; i++)
        {
            gameWinCopperTimeArrary[i] += (int)levelAdjustTime;
        }
    }

    /// <summary>
    /// Debug模式,直接使胜利
    /// </summary>
    [ContextMenu("SetGameWin")]
    public void SetGameWin()
    {
        // Only sets the flag on the GameRunCtrl singleton; what follows depends on that class.
        GameRunCtrl.GetSingle().iswin = true;
    }

    /// <summary>
    /// Debug模式,直接让游戏结束
    /// </summary>
    [ContextMenu("SetGameOver")]
    public void SetGameOver()
    {
        GameRunCtrl.GetSingle().isLose = true;
    }
}
