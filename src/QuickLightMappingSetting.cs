/*灯光烘培,游戏物件合并
 * 
 */

using UnityEngine;

public class QuickLightMappingSetting : MonoBehaviour
{
    //灯光数组
    public Light[] sceneLight;

    //物体烘培完成时,改变灯光阴影模式
    public LightShadows lightMappingShadow = LightShadows.Hard;
    //灯光正常过程时阴影模式
    public LightShadows normalShadow;

    //不进行投影及烘培的物件
    public GameObject[] notLightmappingObjects;

	// Use this for initialization
	void Start ()
    {
        // Combines meshes under this object into static batches at start. Combined objects no
        // longer follow their transforms.
        StaticBatchingUtility.Combine(this.gameObject);
    }
}
