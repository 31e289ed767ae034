/*
 * Holds a replacement prefab reference and a private static helper that copies parent and local
 * position, rotation and scale between transforms.
 */
using UnityEngine;

//用于替换场景物件,将整体使用到的峡谷物件替换为物理静态批处理

public class SceneObjectPrefabReplace : MonoBehaviour
{
    //替换模组
    public GameObject targetPrefab;

    /// <summary>
    /// 拷贝Transform信息
    /// </summary>
    /// <returns></returns>
    static void CopyTransformInfo(Transform source, Transform target)
    {
        // The parent is assigned first. Setting parent keeps the world pose, and the local values
        // written afterwards then override it in the new parent's space.
        target.parent = source.parent;
        target.localPosition = source.localPosition;
        target.localRotation = source.localRotation;
        target.localScale = source.localScale;
    }
}
