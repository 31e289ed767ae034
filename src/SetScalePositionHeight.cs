/*
 * Editor tool that multiplies the world y of each listed child by scaleValue and records every
 * applied factor. UndoScale divides by the most recent factor. The child and SetPosition lists are
 * filled only by their context-menu refresh methods. SetPositionSetTargetLocalPosition re-snaps
 * every listed SetPosition onto the ground.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 测试高度与大小变化,此方法可以较容易的模拟大小变化问题
/// </summary>
public class SetScalePositionHeight : MonoBehaviour
{
    //缩放比例
    public float scaleValue = 1;
    //当前位置
    public Vector3 oldPosition;
    //目标位置
    public Vector3 newPosition;

    //缩放历史
    public List<float> scaleHistory = new List<float>();
    //子目标列表, 只在FreshTargetScaleList时更新
    public List<Transform> targetTransform = new List<Transform>();
    //位置设定列表
    public List<SetPosition> setPositionList = new List<SetPosition>();

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 缩放
    /// </summary>
    [ContextMenu("SetScale")]
    public void SetScale()
    {
        // Zero is refused, because it would collapse every y to 0, and undoing it would divide by
        // zero.
        if (scaleValue == 0)
        {
            return;
        }

        scaleHistory.Add(scaleValue);
        for (int i = 0; i < targetTransform.Count; i++)
        {
            // oldPosition and newPosition are fields, so after the loop they show the last child's
            // values in the inspector.
            oldPosition = targetTransform[i].position;
            newPosition = oldPosition;
            // Only the world position's y is scaled, not the transform scale; y 10 with a factor
            // of 1.5 becomes 15.
            newPosition.y *= scaleValue;

            targetTransform[i].position = newPosition;
        }
    }

    /// <summary>
    /// 撤销缩放
    /// </summary>
    [ContextMenu("UndoScale")]
    public void UndoScale()
    {
        if (scaleHistory.Count < 1)
        {
            return;
        }

        // The popped factor is also written back to scaleValue. Undo divides the current children
        // by it, so 15 returns to 10 only if the child list is unchanged since SetScale.
        scaleValue = scaleHistory[scaleHistory.Count - 1];
        scaleHistory.RemoveAt(scaleHistory.Count - 1);

        for (int i = 0; i < targetTransform.Count; i++)
        {
            oldPosition = targetTransform[i].position;
            newPosition = oldPosition;
            newPosition.y /= scaleValue;

            targetTransform[i].position = newPosition;
        }
    }

    /// <summary>
    /// 手动更新子目标列表
    /// </summary>
    [ContextMenu("FreshTargetScaleList")]
    public void FreshTargetScaleList()
    {
        targetTransform.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only direct children are collected, so grandchildren are not scaled.
            targetTransform.Add(transform.GetChild(i));
        }
    }

    /// <summary>
    /// 手动更新位置设定列表
    /// </summary>
    [ContextMenu("FreshsetPositionListList")]
    public void FreshsetPositionListList()
    {
        setPositionList.Clear();
        // GetComponentsInChildren includes this object and all active descendants, but not
        // inactive ones.
        setPositionList.AddRange(gameObject.GetComponentsInChildren<SetPosition>());
    }

    /// <summary>
    /// 重设目标位置
    /// </summary>
    [ContextMenu("SetPositionSetTargetLocalPosition")]
    public void SetPositionSetTargetLocalPosition()
    {
        for (int i = 0; i < setPositionList.Count; i++)
        {
            // This acts only on the list captured by the last FreshsetPositionListList run.
            setPositionList[i].SetTargetLocalPosition();
        }
    }
}
