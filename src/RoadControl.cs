using UnityEngine;

public class RoadControl : MonoBehaviour {

    // Use this for initialization
    private float scaleUnit = 2f;
	void Start () 
    {
        FreshPosition();
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
    /// <summary>
    /// to deal the uv x and y value to fix the scale of pictures
    /// </summary>
    public void FreshPosition()
    {
        // Tiling follows the x and z scale so texture density stays the same. Scale (4,1,10) tiles
        // 4×10, material 2 becomes (1,10) and material 0 becomes (2,5). Needs at least three
        // materials.
        Vector2 vector = Vector2.one;
        vector.x = transform.localScale.x;
        vector.y = transform.localScale.z;
        for (int i = 0; i < GetComponent<Renderer>().materials.Length; i++)
        {
            GetComponent<Renderer>().materials[i].mainTextureScale = vector;
            GetComponent<Renderer>().materials[i].SetTextureScale("_BumpMap", vector);
        }
        vector.x = 1f;
        GetComponent<Renderer>().materials[2].mainTextureScale = vector;
        vector.x = scaleUnit;
        vector.y /= scaleUnit;
        GetComponent<Renderer>().materials[0].mainTextureScale = vector;
    }
}
