using UnityEngine;

/// <summary>
/// 游戏UI界面自动调整工具
/// </summary>
public class GameUImenuAdjustElement : MonoBehaviour
{
    /// <summary>
    /// The button's full extent in local units. SetPositions adds half of it on each side of a gap.
    /// </summary>
    public Vector3 size;
}
