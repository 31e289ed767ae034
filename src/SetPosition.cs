/*
 * Places an obstacle vertically in one of two ways. At Start, when setHeight is set, it pins the
 * world y to targetHeight. On demand, it drops the object onto the first non-trigger surface found
 * by a vertical linecast, raised by targetHeight. SetScalePositionHeight calls the linecast
 * placement on many objects at once.
 */
using UnityEngine;

/// <summary>
/// 障碍物位置设定
/// </summary>
public class SetPosition : MonoBehaviour
{
    //检测到target值
    public float detectDistance = 100;
    //检测层级
    public LayerMask linecastLayer;
    //是否设定高度
    public bool setHeight;
    //目标高度
    public float targetHeight;

    void Start()
    {
        if (setHeight == true)
        {
            SetBarrierPositionHeigh();
        }
    }

    /// <summary>
    /// 设定障碍物高度
    /// </summary>
    [ContextMenu("SetBarrierPositionHeigh")]
    public void SetBarrierPositionHeigh()
    {
        transform.position = new Vector3(transform.position.x, targetHeight, transform.position.z);
    }

    /// <summary>
    /// 设定目标高度
    /// </summary>
    [ContextMenu("SetTargetLocalPosition")]
    public void SetTargetLocalPosition()
    {
        RaycastHit resultHit;

        // The segment runs from detectDistance above to twice that below; at y 5 with distance
        // 100, it runs from 105 down to -195. Only layers in linecastLayer are tested.
        if (Physics.Linecast(transform.position + Vector3.up * detectDistance , transform.position - Vector3.up * detectDistance * 2, out resultHit, linecastLayer) == true)
        {
            // Linecast reports only the first hit, so a trigger hit leaves the object unmoved
            // rather than searching further.
            if(resultHit.collider.isTrigger == false)
            {
                // Here targetHeight is an offset above the hit point, while
                // SetBarrierPositionHeigh treats it as an absolute y.
                transform.position = resultHit.point + Vector3.up * targetHeight;
            }
        }
    }
}
