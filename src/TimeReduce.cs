using UnityEngine;

/// <summary>
/// Time penalty for a hit: takes reduceTime off the level's time left and shows the "TimeReduce"
/// tween, whose run also keeps the next hit from costing time again.
/// </summary>
public class TimeReduce : MonoBehaviour
{
    public float reduceTime = 5;
    static TimeReduce instance;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        Main.GetSingle().gamerunctrl.gameTime -= instance.reduceTime;
        UITween.ShowTween("TimeReduce");
    }
}
