using UnityEngine;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour {
    public Material arrow;
    public float offsetSpeed;
    public Vector2 materialOffset;
    private bool moveMaterial = false;
    private Vector2 saveOffset = Vector2.zero;
    /// <summary>
    /// Static, so it is shared by all instances. Only the first enabled instance per material
    /// animates it, so several arrows sharing one material do not scroll it at multiplied speed.
    /// </summary>
    public static List<Material> arrowMaterialList = new List<Material>();

    void OnEnable()
    {
        if (!arrowMaterialList.Contains(arrow))
        {
            arrowMaterialList.Add(arrow);
            moveMaterial = true;
            saveOffset = arrow.mainTextureOffset;
            materialOffset = saveOffset;
            arrow.mainTextureOffset = materialOffset;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (moveMaterial)
        {
            materialOffset.y += offsetSpeed * Time.deltaTime;
            // Wraps to 0 at 1. The texture offset repeats with period 1, so the scroll stays
            // continuous.
            if (materialOffset.y >= 1)
            {
                materialOffset.y = 0;
            }
            arrow.mainTextureOffset = materialOffset;
        }
	}

    void OnDisable()
    {
        if (moveMaterial)
        {
            if (arrowMaterialList.Contains(arrow))
            {
                arrowMaterialList.Remove(arrow);
            }
            // Restores the original offset, because changes to a shared material asset persist
            // beyond this object.
            arrow.mainTextureOffset = saveOffset;
            moveMaterial = false;
        }
    }
}
