/*
 * Keeps the water root within maxRange of a followed target on x and z by moving it in whole steps
 * of maxRange. The target defaults to the DW_BoatController singleton when it is unassigned. While
 * no target exists, the root is held at x and z 0. Start and Update both run the null check first
 * and then the range check. The y of targetPosition is never changed here, so the root keeps its
 * configured height.
 */
using UnityEngine;

/// <summary>
/// 控制水面移动范围,使水面始终在人物附近
/// </summary>
public class WaterAreaControl : MonoBehaviour
{
    //目标位置
    public Vector3 targetPosition;
    //当前距离
    public Vector3 currentDistance;

    //最大范围
    public float maxRange = 100;
    //跟随目标
    public Transform followTargetTransform;
    //水面根节点
    public Transform root;

	// Use this for initialization
	void Start ()
    {
        // root must be set before CheckFollowTargetNull, which writes root.position.
        root = transform;
        CheckFollowTargetNull();
        CheckRange();
	}
	
	// Update is called once per frame
	void Update ()
    {
        CheckFollowTargetNull();
        CheckRange();
	}

    /// <summary>
    /// 检测指定目标是否为空,以避免出现报错.
    /// </summary>
    public void CheckFollowTargetNull()
    {
        if (followTargetTransform == null)
        {
            if (DW_BoatController.GetSingle() != null)
            {
                followTargetTransform = DW_BoatController.GetSingle().transform;
            }

            // This reset also runs on the frame the boat is first found, so the root snaps to x
            // and z 0 before range stepping begins.
            targetPosition.x = 0;
            targetPosition.z = 0;

            root.position = targetPosition;
        }
    }

    /// <summary>
    /// 视野跟随
    /// </summary>
    public void CheckRange()
    {
        if (followTargetTransform == null)
        {
            return;
        }

        //当前距离
        currentDistance = followTargetTransform.position - root.position;
        // A negative inspector value is made positive, so the comparisons below stay symmetric.
        maxRange = Mathf.Abs(maxRange);

        // Only one step is taken per axis per frame. At a distance of 250 with a range of 100, the
        // root moves 100 this frame and 100 the next, then stops at a distance of 50.
        if (currentDistance.x > maxRange)
        {
            targetPosition.x += maxRange;
        }
        else if (currentDistance.x < -maxRange)
        {
            targetPosition.x += -maxRange;
            
        }

        if (currentDistance.z > maxRange)
        {
            targetPosition.z += maxRange;
        }
        else if (currentDistance.z < -maxRange)
        {
            targetPosition.z += -maxRange;
        }

        // The whole position is overwritten each frame, including y from targetPosition.
        root.position = targetPosition;
    }
}
