/*
 * On Start, static-batches the meshes under this object's hierarchy through
 * StaticBatchingUtility.Combine.
 */
using UnityEngine;

public class SceneStaticCombine : MonoBehaviour
{
    void Start()
    {
        StaticBatchingUtility.Combine(this.gameObject);
    }

    void Update()
    {

    }
}
