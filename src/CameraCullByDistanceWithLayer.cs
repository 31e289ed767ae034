/*
 * Applies per-layer cull distances to the attached camera at Start. DefaultData sets every entry
 * to the camera's far clip plane. FreashData replaces only the entries that are zero or negative.
 */
using UnityEngine;

public class CameraCullByDistanceWithLayer : MonoBehaviour
{
    public string[] layerName = new string[32];
    public float[] cullDistance = new float[32];
    // Use this for initialization
    void Start()
    {
        // The 32 entries map to the 32 layers by index, so the array must be filled before Start
        // runs.
        this.GetComponent<Camera>().layerCullDistances = cullDistance;
    }

    public void DefaultData()
    {
        for (int i = 0; i < cullDistance.Length; ++i)
        {
            cullDistance[i] = this.GetComponent<Camera>().farClipPlane;
        }
    }

    public void FreashData()
    {
        for (int i = 0; i < cullDistance.Length; ++i)
        {
            if (cullDistance[i] <= 0)
            {
                cullDistance[i] = this.GetComponent<Camera>().farClipPlane;
            }
        }
    }
}
